// Replacement for DOTween (DG.Tweening): the tween types, the eases and the hidden component that plays them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InCubic, OutCubic, InQuart }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;   // typed as UnityEngine.Object so `target == null` is Unity's "destroyed" check
        internal float duration;
        internal Action<float> setter;        // writes the value for an eased progress: 0 = start, 1 = end
        internal Ease ease = Ease.OutQuad;    // DOTween's default ease
        internal int loops = 1;               // -1 = forever
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;    // true = unscaled time
        internal TweenCallback onComplete;
        internal bool isActive = true;

        private float elapsed;                // time into the current loop
        private int completedLoops;

        internal Tween() { }

        internal void Advance(float dt)
        {
            elapsed += dt;
            while (elapsed >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Complete();
                    return;
                }
                if (duration <= 0f)
                {
                    elapsed = 0f;             // an endless zero-length tween runs one loop per frame
                    break;
                }
                elapsed -= duration;
            }
            Apply(completedLoops, duration > 0f ? elapsed / duration : 0f);
        }

        // Jumps to the end values and fires OnComplete; endless tweens are only stopped, as in DOTween.
        internal void Complete()
        {
            if (!isActive)
                return;
            isActive = false;
            if (loops < 0)
                return;
            Apply(loops - 1, 1f);
            onComplete?.Invoke();
        }

        private void Apply(int loop, float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float p = Evaluate(ease, backwards ? 1f - t : t);
            setter(p);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InQuart: return t * t * t * t;
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    // Holds the live tweens and steps them from a hidden "[DOTween]" object's Update.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static Tweener Create(UnityEngine.Object target, float duration, Action<float> setter)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, setter = setter };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            // A copy, so callbacks may start or kill tweens while we go.
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.isActive)
                    continue;
                if (tween.target == null)
                {
                    tween.isActive = false;   // its target was destroyed: drop it silently
                    continue;
                }
                try
                {
                    tween.Advance(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    tween.isActive = false;   // like DOTween's safe mode: log, drop this tween, go on with the others
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.isActive);
        }

        internal static int Kill(Component target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.isActive || !Targets(tween, target))
                    continue;
                killed++;
                if (complete)
                    tween.Complete();
                tween.isActive = false;
            }
            tweens.RemoveAll(t => !t.isActive);
            return killed;
        }

        // The component itself, or its transform or gameObject.
        private static bool Targets(Tween tween, Component target)
        {
            if (ReferenceEquals(tween.target, target))
                return true;
            if (target == null)
                return false;
            return ReferenceEquals(tween.target, target.transform) || ReferenceEquals(tween.target, target.gameObject);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
