/*
 * Names the pose a mix starts from: setup, current, or current layered.
 */
namespace Spine
{
    public enum MixPose
    {
        Setup = 0,
        Current = 1,
        CurrentLayered = 2,
    }
}
