// Stand-in for the Spine runtime's AnimationState and TrackEntry (namespace Spine), with the callback
// forms src/ uses: Start (state, track), Event (state, track, event), and Complete either as
// (state, track, loopCount) or as (TrackEntry). No pose is applied. SetAnimation makes the entry current
// and fires Start at once; AddAnimation queues one to start when the previous one ends (delay <= 0) or
// after the delay; Update (run by SkeletonAnimation each frame) advances the times and, when an entry
// reaches its end - every loop for a looping one -, fires its animation's events, then Complete. A
// finished one-shot with nothing queued leaves its track on the next update. ToString names the current
// animations ("<none>" when there are none).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        // Holds Complete handlers of both forms; += and -= take either.
        public sealed class CompleteHandlers
        {
            readonly List<Delegate> handlers = new List<Delegate>();

            public static CompleteHandlers operator +(CompleteHandlers h, CompleteDelegate d) { h.handlers.Add(d); return h; }
            public static CompleteHandlers operator +(CompleteHandlers h, TrackEntryDelegate d) { h.handlers.Add(d); return h; }
            public static CompleteHandlers operator -(CompleteHandlers h, CompleteDelegate d) { h.handlers.Remove(d); return h; }
            public static CompleteHandlers operator -(CompleteHandlers h, TrackEntryDelegate d) { h.handlers.Remove(d); return h; }

            internal void Invoke(AnimationState state, int trackIndex, TrackEntry entry, int loopCount)
            {
                foreach (var d in handlers.ToArray())
                    if (d is CompleteDelegate c) c(state, trackIndex, loopCount);
                    else ((TrackEntryDelegate)d)(entry);
            }
        }

        public event StartEndDelegate Start;
        public event EventDelegate Event;
        public CompleteHandlers Complete = new CompleteHandlers();
        public float TimeScale = 1f;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            SetAnimation(trackIndex, Find(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var entry = new TrackEntry { animation = animation, loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) =>
            AddAnimation(trackIndex, Find(animationName), loop, delay);

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var entry = new TrackEntry { animation = animation, loop = loop };
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            entry.delay = delay <= 0 ? delay + last.animation.duration : delay;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public void ClearTracks() => tracks.Clear();

        Animation Find(string animationName) =>
            data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName);

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            Start?.Invoke(this, trackIndex);
        }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                e.Time += delta;
                if (e.next != null)
                {
                    if (e.LastTime - e.next.delay >= 0)
                    {
                        var next = e.next;
                        next.Time = e.LastTime - next.delay;
                        SetCurrent(i, next);
                    }
                }
                else if (!e.loop && e.LastTime >= e.animation.duration) tracks[i] = null;
            }
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float last = e.LastTime, time = e.Time, end = e.animation.duration;
                bool complete = e.loop ? end > 0 && Math.Floor(time / end) > Math.Floor(Math.Max(last, 0) / end)
                                       : last < end && time >= end;
                if (complete)
                {
                    foreach (var data in e.animation.events) Event?.Invoke(this, i, new Spine.Event(end, data));
                    Complete.Invoke(this, i, e, end > 0 ? (int)(time / end) : 1);
                }
                e.LastTime = time;
            }
        }

        public override string ToString()
        {
            var names = new List<string>();
            foreach (var e in tracks) if (e != null) names.Add(e.ToString());
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float Time, LastTime = -1;
        internal float delay;
        internal TrackEntry next;
        public TrackEntry Next => next;

        public override string ToString() => animation == null ? "<none>" : animation.name;
    }
}
