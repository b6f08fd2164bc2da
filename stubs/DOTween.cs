// Stand-in for DOTween (DG.Tweening): the tweens the scripts start. Each moves its value over its
// duration of game time after its delay (every ease runs linear) and calls OnComplete once at its
// end. A hidden persistent behaviour updates them every frame; a tween dies with its target.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InCirc,
        OutExpo,
        InBack,
        OutBack,
        OutBounce
    }

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        internal Component target;
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal bool begun;
        internal TweenCallback onComplete;

        internal virtual bool Dead
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float progress)
        {
        }

        internal float Progress(float time)
        {
            return duration <= 0f ? 1f : Math.Min(1f, (time - delay) / duration);
        }

        /// <summary>
        /// Moves the tween on by dt; true once it has finished and called OnComplete.
        /// </summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
                return false;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            float progress = Progress(elapsed);
            Apply(progress);
            if (progress < 1f)
                return false;
            if (loops < 0 || --loops > 0)
            {
                elapsed = delay;
                return false;
            }
            if (onComplete != null)
                onComplete();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal Action from;

        internal override void Begin()
        {
            begin();
        }

        internal override void Apply(float progress)
        {
            apply(progress);
        }
    }

    public class Sequence : Tween
    {
        internal List<Tween> items = new List<Tween>();

        internal override bool Dead
        {
            get { return items.Exists(t => t.Dead); }
        }

        // Items play one after another, each after its own delay.
        internal override void Apply(float progress)
        {
            float time = progress * duration;
            float offset = 0f;
            foreach (Tween item in items)
            {
                if (time - offset >= item.delay)
                {
                    if (!item.begun)
                    {
                        item.begun = true;
                        item.Begin();
                    }
                    item.Apply(item.Progress(time - offset));
                }
                offset += item.delay + item.duration;
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool done = true;
                try
                {
                    done = tween.Dead || tween.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                if (done)
                    tweens.Remove(tween);
            }
        }
    }

    public static class DOTween
    {
        static DOTweenComponent runner;

        internal static List<Tween> Tweens
        {
            get
            {
                if (!runner)
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DOTweenComponent>();
                }
                return runner.tweens;
            }
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Tweens.Add(sequence);
            return sequence;
        }

        internal static Tweener To<T>(Component target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            Tweener tween = new Tweener();
            tween.target = target;
            tween.duration = duration;
            tween.begin = () => start = get();
            tween.apply = p => set(lerp(start, end, p));
            // From(): jump to the given value now, and tween back to the current one.
            tween.from = () =>
            {
                T current = get();
                set(end);
                start = end;
                end = current;
                tween.begin = () => { };
            };
            Tweens.Add(tween);
            return tween;
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween, which rounds the moved values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // RotateMode.Fast is ignored and the Euler angles are lerped straight, so 350 to 10
            // degrees turns back through 180, unlike DOTween, whose Fast mode takes the shortest
            // way.
            return DOTween.To(target, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.alpha, a => target.alpha = a, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, DOTween.Lerp);
        }

        /// <summary>
        /// Types the text in, one more character as each share of the duration passes.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return DOTween.To(target, () => target.text, s => target.text = s, endValue, duration, (a, b, t) => b.Substring(0, (int)(b.Length * t)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetAutoKill<T>(this T tween) where T : Tween
        {
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T Play<T>(this T tween) where T : Tween
        {
            return tween;
        }

        public static Tweener From(this Tweener tween)
        {
            tween.from();
            return tween;
        }

        public static Sequence Append(this Sequence sequence, Tween tween)
        {
            DOTween.Tweens.Remove(tween);
            sequence.items.Add(tween);
            sequence.duration += tween.delay + tween.duration;
            return sequence;
        }
    }
}
