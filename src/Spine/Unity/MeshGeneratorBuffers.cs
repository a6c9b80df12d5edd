/*
 * Packs a vertex count and the vertex, uv and color arrays with their generator for callbacks.
 */
namespace Spine.Unity
{
    public struct MeshGeneratorBuffers
    {
        public int vertexCount;
        public UnityEngine.Vector3[] vertexBuffer;
        public UnityEngine.Vector2[] uvBuffer;
        public UnityEngine.Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }

    /// <summary>
    /// The struct is copied per call, but its arrays are shared references, so element edits reach
    /// the caller.
    /// </summary>
    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);
}
