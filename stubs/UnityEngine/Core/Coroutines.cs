// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction (WaitUntil, WaitWhile), Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    // Runs as a nested enumerator: the coroutine waits while keepWaiting is true, checked once a frame.
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;            // what the top enumerator last yielded
        int yieldedFrame;
        internal float resumeAt;   // when the wait falls due: the time of the yield, later by a WaitForSeconds
        internal long yieldOrder;  // among waits due at once, the first yielded resumes first
        static long yields;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Stop() { done = true; return true; }

        /// <summary>
        /// Not Unity's API, whose Coroutine exposes no members: EngineLoop asks this in its normal
        /// pass and its end-of-frame pass. A WaitForEndOfFrame wait is ready only at end of frame;
        /// any other wait only in a normal pass of a later frame than its yield: a WaitForSeconds
        /// once Time.time reaches resumeAt, a Coroutine once done.
        /// </summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= yieldedFrame) return false;
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is Coroutine c) return c.done;
            if (waitFor is AsyncOperation op) return op.isDone;
            return true;
        }

        // Runs the coroutine to its next yield.
        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; break; }
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                yieldedFrame = Time.frameCount;
                resumeAt = Time.time + (y is WaitForSeconds w ? w.seconds : 0);
                yieldOrder = yields++;
                return;
            }
            done = true;
        }
    }
}
