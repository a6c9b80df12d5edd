// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer,
// SkeletonAnimation, MeshGenerator and Slot.SetColor. A renderer stand-in: nothing is drawn; it keeps
// the values set on it. SkeletonAnimation's Update advances its AnimationState by Time.deltaTime times
// timeScale, so its animations run (and fire Start, Event and Complete) while the object is active. The
// skeleton files are absent: the skeleton data is unknown and each animation lasts
// SkeletonData.StandInDuration (1 s); a SkeletonDataAsset holds the stand-in's data (not Spine's form:
// the host sets what a prefab's holds, its slots and events).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet) => skeletonData;
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] Skeleton skeleton;

        public Skeleton Skeleton =>
            skeleton ??= new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData());
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;
        [NonSerialized] Spine.AnimationState animationState;

        public Spine.AnimationState state => animationState ??= new Spine.AnimationState(Skeleton.Data);

        void Update() => state.Update(Time.deltaTime * timeScale);
    }

    // Builds meshes in spine-unity; here only the name that MeshGeneratorBuffers refers to.
    public class MeshGenerator { }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.r = color.r;
            slot.g = color.g;
            slot.b = color.b;
            slot.a = color.a;
        }
    }
}
