// Stand-in for UnityEngine.Random: Range with Unity's bounds (int max exclusive, float max inclusive),
// drawn from a seed taken anew on each launch, as Unity's is.
namespace UnityEngine
{
    public static partial class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
