/*
 * Names the two directions of an animation mix: In as zero, Out as one.
 */
namespace Spine
{
    public enum MixDirection
    {
        In = 0,
        Out = 1,
    }
}
