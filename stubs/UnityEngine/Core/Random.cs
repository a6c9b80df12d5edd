// Stand-in for UnityEngine.Random: Range with Unity's bounds (int max exclusive, float max inclusive).
// Its sequence starts over from one seed on EngineLoop.Reset, so a run from a reset draws as the one
// before it did (Unity seeds it anew on each launch).
namespace UnityEngine
{
    public static partial class Random
    {
        static System.Random rng = new System.Random(0);

        static Random() { EngineLoop.Resetting += () => rng = new System.Random(0); }

        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
