// Stand-in for the Spine runtime's skeleton data (namespace Spine): SkeletonData, Animation, Skeleton,
// Slot, SlotData, Event, EventData, IUpdatable. Nothing is drawn. Data read from a skeleton JSON export
// knows its animations (duration: the last key time; events with their times) and slots, and answers
// null for a name it lacks. Without one (the skeleton files are absent) the data is unknown: every
// animation or slot asked for by name exists, an animation lasting StandInDuration (1 s) with no events.
// Member names as src/ uses them (lower-case name fields).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public interface IUpdatable
    {
        void Update();
    }

    public class SkeletonData
    {
        public const float StandInDuration = 1f;
        internal readonly bool known;
        internal readonly List<Animation> animations = new List<Animation>();
        internal readonly List<string> slotNames = new List<string>();

        public SkeletonData() { }

        internal SkeletonData(string json)
        {
            known = true;
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.TryGetProperty("slots", out var slots))
                foreach (var s in slots.EnumerateArray()) slotNames.Add(s.GetProperty("name").GetString());
            if (root.TryGetProperty("animations", out var anims))
                foreach (var a in anims.EnumerateObject())
                {
                    var animation = new Animation(a.Name, LastTime(a.Value));
                    if (a.Value.TryGetProperty("events", out var events))
                        foreach (var e in events.EnumerateArray())
                            animation.events.Add((e.TryGetProperty("time", out var t) ? t.GetSingle() : 0f, new EventData(e.GetProperty("name").GetString())));
                    animations.Add(animation);
                }
        }

        static float LastTime(JsonElement e)
        {
            float max = 0;
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject())
                    max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LastTime(p.Value));
            else if (e.ValueKind == JsonValueKind.Array)
                foreach (var v in e.EnumerateArray()) max = Math.Max(max, LastTime(v));
            return max;
        }

        public Animation FindAnimation(string animationName)
        {
            var a = animations.Find(x => x.name == animationName);
            if (a == null && !known) animations.Add(a = new Animation(animationName, StandInDuration));
            return a;
        }
    }

    public class Animation
    {
        public string name;
        internal readonly float duration;
        internal readonly List<(float time, EventData data)> events = new List<(float, EventData)>();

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
            if (s == null && !Data.known) Slots.Add(s = new Slot(new SlotData(slotName)));
            return s;
        }
    }
}
