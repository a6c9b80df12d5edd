// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening) and its DOTweenAnimationType
// (DG.Tweening.Core): the tween a prefab sets up in the editor, made on Start (or by CreateTween) and
// played; DORestartById/DOPlayById act on the tweens of this GameObject's DOTweenAnimations with that id.
// The prefabs are absent, so an animation's settings are these fields' defaults unless code, the host
// or a test sets them: type None makes no tween (as in DOTween Pro); Move moves the transform to
// endValueV3; a tween without autoPlay waits for DORestartById/DOPlayById; its end invokes onComplete.
// Only the types src/ needs.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { None, Move }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public Vector3 endValueV3;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();
        [NonSerialized] Tween tween;

        void Start()
        {
            if (tween == null) CreateTween();
        }

        public void CreateTween()
        {
            if (tween != null) tween.killed = true;
            tween = null;
            if (animationType == DOTweenAnimationType.Move)
            {
                tween = transform.DOMove(endValueV3, duration).OnComplete(onComplete.Invoke);
                tween.autoKill = false;
                tween.playing = autoPlay;
            }
        }

        public void DORestartById(string id)
        {
            foreach (var a in GetComponents<DOTweenAnimation>())
                if (a.id == id) a.tween?.Restart();
        }

        public void DOPlayById(string id)
        {
            foreach (var a in GetComponents<DOTweenAnimation>())
                if (a.id == id && a.tween != null && !a.tween.killed && a.tween.completedLoops < a.tween.loops) a.tween.playing = true;
        }
    }
}
