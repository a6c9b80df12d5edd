/*
 * Extends IUpdatable with an integer Order that each constraint must report.
 */
namespace Spine
{
    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }
}
