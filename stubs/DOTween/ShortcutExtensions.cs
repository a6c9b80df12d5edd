// Stand-in for DOTween's shortcut methods (DG.Tweening: ShortcutExtensions and the UI module): the DO*
// calls src/ makes on Transform, RectTransform and Image. Each makes a Tweener on the engine in
// DOTween.cs, with the component as its target. A path starts at the current position and runs through
// the given waypoints at an even pace per segment (CatmullRom: a curve through them); waypoint 0 of
// OnWaypointChange is the start position. PathMode only steers orientation in DOTween and is not used here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMove, DOLocalMove, DOLocalMoveY and DOAnchorPosY take no snapping argument here, while
        /// DOTween's versions have an optional one that rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Float(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        // Moves by the given amount, adding only the change of each frame, so other tweens on the same
        // object add up with it.
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            var tw = new Tweener { target = t, duration = duration };
            float done = 0;
            tw.begin = () => done = 0;
            tw.length = () => byValue.magnitude;
            tw.apply = v => { t.localPosition += byValue * (v - done); done = v; };
            return DOTween.Add(tw);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Vector(t, () => t.anchoredPosition,
                v => t.anchoredPosition = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : (Vector2)v,
                endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            Float(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            Path(t, () => t.position, v => t.position = v, path, duration, pathType, resolution);

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            Path(t, () => t.localPosition, v => t.localPosition = v, path, duration, pathType, resolution);

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var tw = new Tweener { target = target, duration = duration };
            Vector3 from = default;
            tw.begin = () => from = get();
            tw.length = () => Vector3.Distance(from, end);
            tw.apply = v => set(from + (end - from) * v);
            return DOTween.Add(tw);
        }

        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            var tw = new Tweener { target = target, duration = duration };
            float from = 0;
            tw.begin = () => from = get();
            tw.length = () => Math.Abs(end - from);
            tw.apply = v => set(from + (end - from) * v);
            return DOTween.Add(tw);
        }

        static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] waypoints, float duration,
            PathType type, int resolution)
        {
            var tw = new Tweener { target = target, duration = duration };
            var points = new List<Vector3>();
            var ends = new List<float>();   // path length at the end of each segment
            int reached = -1;
            tw.begin = () =>
            {
                points.Add(get());
                points.AddRange(waypoints);
                float total = 0;
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    int steps = type == PathType.Linear ? 1 : Math.Max(1, resolution);
                    for (int s = 0; s < steps; s++)
                        total += Vector3.Distance(Point(points, i, (float)s / steps, type), Point(points, i, (float)(s + 1) / steps, type));
                    ends.Add(total);
                }
            };
            tw.length = () => ends.Count > 0 ? ends[ends.Count - 1] : 0;
            tw.apply = v =>
            {
                if (ends.Count == 0) return;
                float d = Math.Max(0, Math.Min(v, 1)) * ends[ends.Count - 1];
                int seg = 0;
                while (seg < ends.Count - 1 && d > ends[seg]) seg++;
                float start = seg > 0 ? ends[seg - 1] : 0, len = ends[seg] - start;
                float u = len > 0 ? (d - start) / len : 1;
                set(Point(points, seg, u, type));
                int wp = u >= 1 ? seg + 1 : seg;
                if (wp < reached) reached = -1;
                while (reached < wp)
                {
                    reached++;
                    tw.onWaypointChange?.Invoke(reached);
                }
            };
            return DOTween.Add(tw);
        }

        static Vector3 Point(List<Vector3> p, int i, float u, PathType type)
        {
            if (type == PathType.Linear) return p[i] + (p[i + 1] - p[i]) * u;
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u)
                           + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }
}
