// Stand-in for DOTween (DG.Tweening): tweens and sequences on the stand-in frame clock; not the real library.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only six of DOTween's ease types exist in this stub.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutQuint, InCirc, InBack, OutBack }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal bool started, completed, killed;

        internal abstract void Startup();
        internal abstract void Render(float position, bool callbacks);

        // Like DOTween's safe mode: a tween whose target was destroyed stops.
        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        // Puts the tween at `position` seconds of its own timeline; start values are read the first time.
        internal void Goto(float position, bool callbacks)
        {
            if (TargetGone) { completed = true; return; }
            if (!started) { started = true; Startup(); }
            Render(Math.Min(position, duration), callbacks);
            if (position >= duration && !completed) { completed = true; onComplete?.Invoke(); }
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            if (TargetGone) { killed = true; return; }
            Goto(elapsed - delay, true);
            if (completed) killed = true;
        }

        // Jumps to the end (a Sequence fires its callbacks only withCallbacks), then stops. Nested tweens are run by their Sequence.
        public void Complete(bool withCallbacks = false)
        {
            if (killed || parent != null) return;
            if (!completed) Goto(duration, withCallbacks);
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() { startup(); }
        internal override void Render(float position, bool callbacks) { apply(duration > 0f ? Eases.Eval(ease, position / duration) : 1f); }
    }

    public class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastInsert, t); }

        // As in DOTween, a nested tween's delay becomes an interval before it.
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Detach(t);
            t.parent = this;
            lastInsert = atPosition + t.delay;
            t.delay = 0f;
            items.Add(new Item { at = lastInsert, tween = t });
            duration = Math.Max(duration, lastInsert + t.duration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

        internal override void Startup() { }

        /// <summary>
        /// The Sequence's own ease is not applied here: nested tweens get the raw position. DOTween
        /// instead eases the whole Sequence timeline by the ease set on it.
        /// </summary>
        internal override void Render(float position, bool callbacks)
        {
            foreach (Item i in items.OrderBy(i => i.at).ToList())
            {
                if (killed) return;
                if (position < i.at) continue;
                if (i.tween != null) { if (!i.tween.completed) i.tween.Goto(position - i.at, callbacks); }
                else if (!i.fired) { i.fired = true; if (callbacks) i.callback(); }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static readonly Func<bool> busy = () => TotalPlayingTweens() > 0;
        static bool hooked;

        public static int TotalPlayingTweens() { return tweens.Count(t => !t.killed); }
        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), s => endValue, Lerp, duration);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), s => endValue, (a, b, k) => (int)Math.Round(a + (b - a) * k), duration);
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), s => endValue, (a, b, k) => a + (b - a) * k, duration);
        }

        internal static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

        // A tween from the value read when it starts to end(start).
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, Func<T, T> end, Func<T, T, float, T> lerp, float duration)
        {
            T from = default(T), to = default(T);
            var tw = new Tweener { target = target, duration = duration };
            tw.startup = () => { from = get(); to = end(from); };
            tw.apply = k => set(lerp(from, to, k));
            return Add(tw);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!Player.BusyChecks.Contains(busy)) Player.BusyChecks.Add(busy);
            if (!hooked)
            {
                hooked = true;
                Player.OnFrame += Update;
                Player.OnReset += tweens.Clear;
            }
            tweens.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { tweens.Remove(t); }

        // Runs after the behaviours' Update each frame; a throwing tween is logged and killed, as in DOTween's safe mode.
        static void Update()
        {
            foreach (Tween t in tweens.ToList())
                if (!t.killed) Player.Call(() => t.Step(Time.deltaTime), () => t.killed = true);
            tweens.RemoveAll(t => t.killed);
        }
    }

    static class Eases
    {
        // An Out ease mirrors its In curve.
        internal static float Eval(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (ease == Ease.Linear) return t;
            string n = ease.ToString();
            if (n.StartsWith("In")) return In(n.Substring(2), t);
            return 1f - In(n.Substring(3), 1f - t);
        }

        static float In(string family, float t)
        {
            switch (family)
            {
                case "Quad": return t * t;
                case "Quint": return t * t * t * t * t;
                case "Circ": return (float)(1 - Math.Sqrt(1 - t * t));
                default: return 2.70158f * t * t * t - 1.70158f * t * t; // Back
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 V3(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.localScale, v => t.localScale = v, s => endValue, V3, duration);
        }

        /// <summary>
        /// snapping is ignored in this stub. In DOTween, true makes the moved values snap to
        /// integers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, s => endValue, V3, duration);
        }
        /// <summary>
        /// snapping is ignored here too, unlike DOTween.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, s => endValue, DOTween.Lerp, duration);
        }
        /// <summary>
        /// snapping is ignored here too, unlike DOTween.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, s => endValue, DOTween.Lerp, duration);
        }

        // LocalAxisAdd turns by endValue; Fast turns the short way to endValue.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3> end = s => mode == RotateMode.LocalAxisAdd ? s + endValue
                : s + new Vector3(Turn(s.x, endValue.x), Turn(s.y, endValue.y), Turn(s.z, endValue.z));
            return DOTween.Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, V3, duration);
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Shakes localPosition along `punch`, dying out and ending where it started.
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, s => s, (s, e, k) =>
            {
                float f = (float)Math.Sin(k * Math.PI * vibrato) * (1f - k);
                return s + punch * (f < 0f ? f * elasticity : f);
            }, duration);
        }

        // Moves the world position from where it is along a Catmull-Rom curve through the waypoints at constant speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode mode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            List<Vector3> line = null;
            float[] lengths = null;
            var tw = new Tweener { target = t, duration = duration };
            tw.startup = () =>
            {
                Vector3[] all = new[] { t.position }.Concat(path).ToArray();
                line = iTween.GetSmoothPoints(all, resolution);
                lengths = new float[line.Count];
                for (int i = 1; i < line.Count; i++) lengths[i] = lengths[i - 1] + (line[i] - line[i - 1]).magnitude;
            };
            tw.apply = k =>
            {
                float d = k * lengths[lengths.Length - 1];
                int i = 1;
                while (i < line.Count - 1 && lengths[i] < d) i++;
                if (line.Count < 2) { t.position = line[0]; return; }
                float seg = lengths[i] - lengths[i - 1];
                t.position = V3(line[i - 1], line[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
            };
            return DOTween.Add(tw);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.Make(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, s => endValue, DOTween.Lerp, duration);
        }
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.Make(g, () => g.alpha, a => g.alpha = a, s => endValue, DOTween.Lerp, duration);
        }
        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
        {
            return DOTween.Make(i, () => i.fillAmount, v => i.fillAmount = v, s => endValue, DOTween.Lerp, duration);
        }
        /// <summary>
        /// snapping is ignored in this stub. In DOTween, true snaps the anchored position to
        /// integers.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform r, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(r, () => r.anchoredPosition.x, x => { Vector2 p = r.anchoredPosition; p.x = x; r.anchoredPosition = p; }, s => endValue, DOTween.Lerp, duration);
        }
        /// <summary>
        /// snapping is ignored here too, unlike DOTween.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(r, () => r.anchoredPosition.y, y => { Vector2 p = r.anchoredPosition; p.y = y; r.anchoredPosition = p; }, s => endValue, DOTween.Lerp, duration);
        }
    }
}
