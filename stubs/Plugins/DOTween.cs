// Stand-in for DOTween (DG.Tweening): tweens that run over scaled or unscaled time from a hidden kept object, and sequences that place them on one timeline.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DG.Tweening.Plugins
{
    // DOTween keeps its value plug-ins here; the game only names the namespace.
    internal static class PluginsNamespace { }
}

namespace DG.Tweening
{
    public enum Ease { InSine, OutQuad, OutFlash }
    public enum ScrambleMode { None, Numerals }
    public enum SpiralMode { Expand }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.Object target;
        internal bool independent, started, complete, targeted;

        internal virtual float Length => duration;
        internal abstract void Begin();
        internal abstract void Apply(float p);

        /// <summary>Sets the tween to a time from its start; a tween whose target was destroyed stops.</summary>
        internal virtual void Goto(float time)
        {
            if (complete) return;
            if (targeted && target == null) { complete = true; return; }
            if (!started) { started = true; Begin(); }
            float p = duration <= 0 ? 1 : Mathf.Clamp01(time / duration);
            Apply(Eased(p));
            if (p >= 1) complete = true;
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - Mathf.Cos(p * Mathf.PI / 2);
                case Ease.OutQuad: return 1 - (1 - p) * (1 - p);
                default: return p;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal override void Begin() => begin?.Invoke();
        internal override void Apply(float p) => apply(p);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float length;
        internal override float Length => length;

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((atPosition, t));
            length = Math.Max(length, atPosition + t.Length);
            return this;
        }

        public Sequence Append(Tween t) => Insert(length, t);

        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + interval, items[i].tween);
            length += interval;
            return this;
        }

        internal override void Begin() { }
        internal override void Apply(float p) { }

        internal override void Goto(float time)
        {
            if (complete) return;
            foreach (var (at, t) in items.ToList())
                if (time >= at) t.Goto(time - at);
            if (time >= length) complete = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class DOTween
    {
        public static bool defaultTimeScaleIndependent;
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T t) where T : Tween
        {
            t.independent = defaultTimeScaleIndependent;
            if (runner == null)
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            active.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (var t in active.ToList())
            {
                t.elapsed += t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Goto(t.elapsed);
                if (t.complete) active.Remove(t);
            }
        }
    }

    /// <summary>The hidden kept object whose Update runs the tweens.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            => DOTween.Add(new Tweener { target = target, targeted = true, duration = duration, begin = begin, apply = apply });

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 start = default;
            return To(t, duration, () => start = t.position, p => t.position = Lerp(start, end, p));
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            float start = 0;
            return To(t, duration, () => start = t.position.y, p => t.position = new Vector3(t.position.x, start + (end - start) * p, t.position.z));
        }

        public static Tweener DOScale(this Component c, float end, float duration)
        {
            Vector3 start = default;
            return To(c, duration, () => start = c.transform.localScale, p => c.transform.localScale = Lerp(start, new Vector3(end, end, end), p));
        }

        /// <summary>Shakes the scale and ends where it began.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10)
        {
            Vector3 start = default;
            // vibrato is ignored here, while DOTween uses it to set how often the shake changes.
            // Each frame draws a new random offset, equal on all three axes and shrinking to zero
            // as p reaches 1.
            return To(t, duration, () => start = t.localScale, p =>
                t.localScale = p >= 1 ? start : start + Vector3.one * (strength * (1 - p) * UnityEngine.Random.Range(-1f, 1f)));
        }

        /// <summary>Punches the scale toward start + punch, swinging vibrato times, and ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = default;
            // elasticity is ignored and the swing always passes back over the start, which DOTween
            // does only at elasticity 1. With vibrato 10 and p 0.05 the scale is start + 0.95 ×
            // punch.
            return To(t, duration, () => start = t.localScale, p =>
                t.localScale = p >= 1 ? start : start + punch * (Mathf.Sin(p * Mathf.PI * Math.Max(1, vibrato)) * (1 - p)));
        }

        public static Tweener DOSpiral(this Transform t, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10)
        {
            Vector3 start = default;
            return To(t, duration, () => start = t.position, p =>
            {
                // axis and mode are ignored, so the spiral always lies in the x-y plane, where
                // DOTween follows the given axis.
                float r = speed * p * duration, a = frequency * p * 2 * Mathf.PI;
                t.position = start + new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, 0);
            });
        }

        public static Tweener DOColor(this Graphic g, Color end, float duration)
        {
            Color start = default;
            return To(g, duration, () => start = g.color, p => g.color = Color.Lerp(start, end, p));
        }

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration)
        {
            Color start = default;
            return To(r, duration, () => start = r.color, p => r.color = Color.Lerp(start, end, p));
        }

        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            float start = 0;
            return To(g, duration, () => start = g.color.a, p => g.color = new Color(g.color.r, g.color.g, g.color.b, start + (end - start) * p));
        }

        public static Tweener DOFillAmount(this Image i, float end, float duration)
        {
            float start = 0;
            return To(i, duration, () => start = i.fillAmount, p => i.fillAmount = start + (end - start) * p);
        }

        public static Tweener DOFontSize(this TMP_Text text, float end, float duration)
        {
            float start = 0;
            return To(text, duration, () => start = text.fontSize, p => text.fontSize = start + (end - start) * p);
        }

        /// <summary>Writes the text in over the duration, the part not yet written scrambled, and ends on the text.</summary>
        public static Tweener DOText(this TMP_Text text, string end, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return To(text, duration, null, p =>
            {
                int shown = (int)(end.Length * p);
                // scrambleChars and richTextEnabled are ignored, unlike DOTween. Numerals always
                // scrambles with random digits, and rich-text tags are written out like letters.
                var rest = new string(end.Skip(shown).Select(ch => scrambleMode == ScrambleMode.None ? ' ' : (char)('0' + UnityEngine.Random.Range(0, 10))).ToArray());
                text.text = p >= 1 ? end : end.Substring(0, shown) + (scrambleMode == ScrambleMode.None ? "" : rest);
            });
        }
    }
}
