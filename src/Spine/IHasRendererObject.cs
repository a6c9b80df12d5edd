/*
 * Exposes a renderer object typed only as object, leaving its kind to the implementer.
 */
namespace Spine
{
    public interface IHasRendererObject
    {
        object RendererObject { get; }
    }
}
