// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening) and its DOTweenAnimationType
// (DG.Tweening.Core): the tween a prefab sets up in the editor, made on Start (or by CreateTween) and
// played; DORestartById/DOPlayById act on the tweens of this GameObject's DOTweenAnimations with that id.
// The prefabs are absent, so an animation's settings are these fields' defaults unless code or a test
// sets them: type None makes no tween (as in DOTween Pro); Move moves the transform to endValueV3.
// Only the types src/ needs.
using System;
using DG.Tweening.Core;
using UnityEngine;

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
                tween = transform.DOMove(endValueV3, duration);
                tween.autoKill = false;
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
