/*
 * Delegate type for handlers that receive one Spine event.
 */
namespace Spine.Unity.Playables
{
    public delegate void SpineEventDelegate(Spine.Event e);
}
