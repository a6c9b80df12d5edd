// Stand-in for Unity's physics queries (Physics, Physics2D, LayerMask) and colliders. There is no
// simulation: a raycast or linecast hits the nearest enabled collider on an active object in the layer
// mask whose world box the line crosses. A collider's box is its size (for a PolygonCollider2D the
// bounds of its points, a unit square without points) scaled by the Transform and centred on its
// position; rotation is ignored.
using System.Linq;

namespace UnityEngine
{
    public partial struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract partial class Collider2D : Behaviour
    {
        internal abstract Vector2 Size { get; }
        internal virtual Vector2 Offset => Vector2.zero;
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
        internal override Vector2 Size => size;
        internal override Vector2 Offset => offset;
    }

    public partial class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; }
        internal override Vector2 Size => points == null ? Vector2.one : new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
        internal override Vector2 Offset => points == null ? Vector2.zero : new Vector2(points.Max(p => p.x) + points.Min(p => p.x), points.Max(p => p.y) + points.Min(p => p.y)) / 2;
    }

    public abstract partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal abstract Vector3 Size { get; }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Size => size;
    }

    public partial struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        // Unity's built-in layers; the project's own layer names (its absent TagManager) are unknown: -1.
        public static int NameToLayer(string layerName) => System.Array.IndexOf(builtIn, layerName);
    }

    static class Raycasts
    {
        // Every layer but Ignore Raycast.
        internal const int DefaultLayers = ~(1 << 2);

        // Where the segment a->b first enters the box [min, max] (0..1 along it), or null.
        internal static float? Enter(Vector3 a, Vector3 b, Vector3 min, Vector3 max, int dims)
        {
            float t0 = 0, t1 = 1;
            for (int i = 0; i < dims; i++)
            {
                float s = At(a, i), d = At(b, i) - s, lo = At(min, i), hi = At(max, i);
                if (d == 0) { if (s < lo || s > hi) return null; continue; }
                float u = (lo - s) / d, v = (hi - s) / d;
                if (u > v) (u, v) = (v, u);
                t0 = System.Math.Max(t0, u);
                t1 = System.Math.Min(t1, v);
                if (t0 > t1) return null;
            }
            return t0;
        }

        static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // The box of a collider of this size and offset on this Transform.
        internal static (Vector3 min, Vector3 max) Box(Transform t, Vector3 size, Vector3 offset)
        {
            var s = t.lossyScale;
            var half = new Vector3(System.Math.Abs(s.x * size.x), System.Math.Abs(s.y * size.y), System.Math.Abs(s.z * size.z)) / 2;
            var c = t.TransformPoint(offset);
            return (c - half, c + half);
        }

        internal static T Nearest<T>(Vector3 a, Vector3 b, int layerMask, int dims, System.Func<T, (Vector3, Vector3)> box)
            where T : Component
        {
            T best = null;
            float bestT = float.MaxValue;
            foreach (var go in EngineLoop.sceneObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<T>())
                {
                    if (c is Collider2D c2 && !c2.enabled || c is Collider c3 && !c3.enabled) continue;
                    var (min, max) = box(c);
                    var at = Enter(a, b, min, max, dims);
                    if (at.HasValue && at.Value < bestT) { bestT = at.Value; best = c; }
                }
            }
            return best;
        }
    }

    public static partial class Physics2D
    {
        static RaycastHit2D Cast(Vector2 a, Vector2 b, int layerMask) => new RaycastHit2D
        {
            collider = Raycasts.Nearest<Collider2D>(a, b, layerMask, 2,
                c => Raycasts.Box(c.transform, new Vector3(c.Size.x, c.Size.y, 0), c.Offset))
        };

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float m = direction.magnitude;
            return Cast(origin, m > 0 ? origin + direction / m * distance : origin, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Cast(start, end, Raycasts.DefaultLayers);
    }

    public static partial class Physics
    {
        /// <summary>
        /// A ray whose origin lies inside a box hits that collider here, since it enters at 0 along
        /// the line; Unity's Physics.Raycast does not detect colliders that contain the ray's
        /// origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit
            {
                collider = Raycasts.Nearest<Collider>(ray.origin, ray.origin + ray.direction * maxDistance, layerMask, 3,
                    c => Raycasts.Box(c.transform, c.Size, Vector3.zero))
            };
            return hitInfo.collider != null;
        }
    }
}
