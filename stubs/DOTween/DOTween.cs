// Stand-in for DOTween (Demigiant, namespace DG.Tweening): a small tween engine run once a frame by
// UnityEngine.EngineLoop.FrameUpdate with the frame's Time.deltaTime. Values move over the duration
// with the ease; a delay holds the start; start values are read when the tween starts; OnStart,
// OnUpdate, OnStepComplete, OnComplete and OnWaypointChange fire when their time comes; loops
// (Restart, Yoyo, Incremental, -1 for endless), speed-based tweens and Kill work. A completed tween is
// killed. A tween whose target is a destroyed Unity object is killed quietly, as DOTween's safe mode
// does. Ease.Flash has no curve here and runs linear. Only what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, OutQuad, Flash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, Sidescroller2D }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, started, playing = true, killed, autoKill = true;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal TweenCallback<int> onWaypointChange;
        internal Action begin;          // reads the start values
        internal Func<float> length;    // distance covered, for speed-based tweens
        internal Action<float> apply;   // eased position: 0..1 within a loop, plus the loops done for Incremental

        internal void Step(float dt)
        {
            if (killed || !playing) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started)
            {
                started = true;
                begin?.Invoke();
                if (speedBased && length != null) duration = duration > 0 ? length() / duration : 0;
                onStart?.Invoke();
            }
            elapsed += dt;
            while (!killed)
            {
                bool loopDone = elapsed >= duration;
                Set(duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f);
                onUpdate?.Invoke();
                if (!loopDone) return;
                completedLoops++;
                onStepComplete?.Invoke();
                if (loops >= 0 && completedLoops >= loops)
                {
                    playing = false;
                    onComplete?.Invoke();
                    if (autoKill) killed = true;
                    return;
                }
                elapsed -= duration;
                if (duration <= 0) return;
            }
        }

        void Set(float raw)
        {
            bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(Evaluate(ease, back ? 1 - raw : raw) + (loopType == LoopType.Incremental ? completedLoops : 0));
        }

        internal void Restart()
        {
            if (killed) return;
            completedLoops = 0;
            if (started) Set(0);
            elapsed = 0;
            delayLeft = delay;
            playing = true;
        }

        static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * x) - 1) / 2;
                case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                default: return x;
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += tweens.Clear;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (var t in tweens.ToArray()) t.Step(dt);
            tweens.RemoveAll(t => t.killed);
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens)
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        public static bool IsTweening(object target) =>
            tweens.Exists(t => !t.killed && t.playing && ReferenceEquals(t.target, target));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypointChange = action; return t; }
    }
}
