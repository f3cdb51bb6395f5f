// Stand-in for DOTween (DG.Tweening): the tweens the game calls, interpolating over scaled game
// time from the value at their start (after any delay), driven by a hidden component's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBounce,
    }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool started;
        internal bool active = true;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action startup;
        internal Action<float> apply;

        internal void Finish(bool callComplete)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                startup();
            }
            apply(1f);
            active = false;
            DOTween.tweens.Remove(this);
            if (callComplete && onComplete != null)
            {
                onComplete();
            }
        }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                delay -= deltaTime;
                if (delay > 0f)
                {
                    return;
                }
                deltaTime = -delay;
                started = true;
                startup();
            }
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                Finish(true);
                return;
            }
            apply(Evaluate(elapsed / duration));
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>
    /// Ticks every tween once a frame; made anew after the engine is reset.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (tween.active)
                {
                    tween.Update(Time.deltaTime);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Start(null, duration, () => from = getter(), t => setter((int)Math.Round(from + (endValue - from) * t)));
        }

        internal static Tweener Start(object target, float duration, Action startup, Action<float> apply)
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == target)
                {
                    if (complete)
                    {
                        tween.Finish(true);
                    }
                    else
                    {
                        tween.Kill();
                    }
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// The overshoot argument is ignored here; DOTween reads it only for its Back, Elastic and
        /// Flash eases, none of which this enum has, so the three eases shown come out the same
        /// either way.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease, float overshoot) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Waits in a coroutine until the tween completes or is killed.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween tween)
        {
            return new WaitWhile(() => tween.active);
        }

        public static void Kill(this Tween tween)
        {
            tween.active = false;
            DOTween.tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Start(target, duration, () => from = get(), t => set(from + (to - from) * t));
        }

        static Tweener Single(object target, Func<float> get, Action<float> set, float to, float duration)
        {
            float from = 0f;
            return DOTween.Start(target, duration, () => from = get(), t => set(from + (to - from) * t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Single(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Single(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Single(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        /// <summary>
        /// A random offset up to strength each frame, shrinking to nothing by the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90)
        {
            // The vibrato and randomness arguments are ignored here, whereas DOTween uses them to
            // set how many shakes there are and how freely each shake's direction varies; the
            // offsets here move only x and y.
            Vector3 from = Vector3.zero;
            return DOTween.Start(target, duration, () => from = target.position, t =>
            {
                float reach = strength * (1f - t);
                target.position = t >= 1f ? from : from + new Vector3(UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach));
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return Single(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Single(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Start(target, duration, () => from = target.color, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        public static void DOComplete(this Component target)
        {
            DOTween.Kill(target, true);
        }
    }
}
