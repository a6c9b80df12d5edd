// Stand-in for Unity's animation types: Animator, Animation (legacy), AnimationClip, AnimationEvent,
// AnimationCurve, RuntimeAnimatorController, AnimatorOverrideController, StateMachineBehaviour. The
// clips' curves are absent, so nothing moves: an Animator keeps its parameters and the state last
// played, every clip lasts a stand-in second; an Animation has no clips. A clip's events
// fire as in Unity: each is sent (SendMessage) to the object that plays the clip when the clip has
// played for the event's time, unless another clip starts there first or the player is inactive then.
// An Animator plays its controller's first clip (the default state) when it becomes active, and the
// clip named like a state played, a trigger set or a bool set true. AnimationCurve evaluates its keys
// for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        // The clip data is absent: a stand-in second.
        public float length => 1f;

        public AnimationEvent[] events
        {
            get => eventList.ToArray();
            set { eventList.Clear(); eventList.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);

        // Not Unity's API (clips are made in the editor): a blank clip whose one event calls
        // functionName at the clip's end.
        public static AnimationClip WithEvent(string name, string functionName)
        {
            var clip = new AnimationClip { name = name };
            clip.AddEvent(new AnimationEvent { functionName = functionName, time = 1f });
            return clip;
        }
    }

    public sealed partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    // animationClips can be set here, which Unity's API does not allow (controllers are made in the
    // editor); the first clip stands for the default state.
    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    // The events of the clips playing, due at their time after their clip started.
    static class ClipEvents
    {
        static readonly List<(Behaviour player, AnimationEvent evt, float at)> due = new List<(Behaviour, AnimationEvent, float)>();
        internal static readonly List<Animator> animators = new List<Animator>();

        static ClipEvents()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += () => { due.Clear(); animators.Clear(); };
        }

        // The clip starts on the player (null: none), in place of the one that played there.
        internal static void Play(Animator player, AnimationClip clip)
        {
            due.RemoveAll(d => d.player == player);
            if (clip != null)
                foreach (var e in clip.events) due.Add((player, e, Time.time + e.time));
        }

        static void Update(float dt)
        {
            animators.RemoveAll(a => a == null);
            foreach (var a in animators.ToList()) a.CheckActive();
            foreach (var d in due.Where(d => d.at <= Time.time).ToList())
            {
                due.Remove(d);
                if (d.player != null && d.player.isActiveAndEnabled)
                    d.player.SendMessage(d.evt.functionName);
            }
        }
    }

    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // The clip that replaces the base controller's clip of this name.
        public AnimationClip this[string name]
        {
            get => overrides.TryGetValue(name, out var c) ? c : null;
            set => overrides[name] = value;
        }
    }

    public partial struct AnimatorStateInfo { }

    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Called by the Animator's states in Unity; the state machines live in the absent controller assets.
    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state = "";
        [NonSerialized] bool active;

        public Animator() { ClipEvents.animators.Add(this); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) StartState(name);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            StartState(name);
        }

        public void ResetTrigger(string name) => triggers.Remove(name);

        public void Play(string stateName)
        {
            state = stateName;
            active = true;
            ClipEvents.Play(this, Clip(stateName));
        }

        // The state last played, as its clip or a blank one of the stand-in length.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = Clip(state) ?? new AnimationClip { name = state } } };

        AnimationClip Clip(string name) => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == name);

        // A trigger or bool starts the state of its name where the controller has one.
        void StartState(string name)
        {
            if (Clip(name) != null) Play(name);
        }

        // Once a frame: an animator that has become active plays its default state.
        internal void CheckActive()
        {
            bool now = isActiveAndEnabled && gameObject.inScene;
            if (now && !active && runtimeAnimatorController?.animationClips.FirstOrDefault() is AnimationClip first) Play(first.name);
            active = now;
        }
    }

    // Legacy Animation component: its clips are absent, so playing one or stopping does nothing.
    public partial class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }
    }

    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // Cubic Hermite between keys, using each key's tangents; clamped outside the first and last key.
    public partial class AnimationCurve
    {
        Keyframe[] _keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])_keys.Clone();
            set
            {
                _keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0;
            if (time <= _keys[0].time) return _keys[0].value;
            var last = _keys[_keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (_keys[i].time < time) i++;
            Keyframe k0 = _keys[i - 1], k1 = _keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0) return k1.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
