// Stand-in for the Spine runtime's skeleton data (namespace Spine): SkeletonData, Animation, Skeleton,
// Slot, SlotData, Event, EventData, IUpdatable. Nothing is drawn. The skeleton files are absent, so the
// data is unknown: every animation or slot asked for by name exists, an animation lasting
// StandInDuration (1 s). Not Spine's API: the host may give a prefab's data its slots (a skeleton made
// from it holds them) and events, each raised when its animation's stand-in duration has passed.
// Member names as src/ uses them (lower-case name fields).
using System;
using System.Collections.Generic;

namespace Spine
{
    public interface IUpdatable
    {
        void Update();
    }

    public class SkeletonData
    {
        public const float StandInDuration = 1f;
        readonly List<Animation> animations = new List<Animation>();
        internal readonly List<string> slotNames = new List<string>();

        public SkeletonData() { }

        public SkeletonData(IEnumerable<string> slots, params (string animation, string eventName)[] events)
        {
            slotNames.AddRange(slots);
            foreach (var (animation, eventName) in events) FindAnimation(animation).events.Add(new EventData(eventName));
        }

        public Animation FindAnimation(string animationName)
        {
            var a = animations.Find(x => x.name == animationName);
            if (a == null) animations.Add(a = new Animation(animationName, StandInDuration));
            return a;
        }
    }

    public class Animation
    {
        public string name;
        internal readonly float duration;
        internal readonly List<EventData> events = new List<EventData>();

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }
    }

    public class SlotData
    {
        public string name;
        public SlotData(string name) { this.name = name; }
    }

    public class Slot
    {
        public SlotData Data { get; }
        public float r = 1, g = 1, b = 1, a = 1;
        public Slot(SlotData data) { Data = data; }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public List<Slot> Slots { get; } = new List<Slot>();

        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (var n in data.slotNames) Slots.Add(new Slot(new SlotData(n)));
        }

        public Slot FindSlot(string slotName)
        {
            var s = Slots.Find(x => x.Data.name == slotName);
            if (s == null) Slots.Add(s = new Slot(new SlotData(slotName)));
            return s;
        }
    }
}
