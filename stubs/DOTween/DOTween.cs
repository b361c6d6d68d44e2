// Stand-in for DOTween (DG.Tweening): tweens move their values linearly over the engine's frames, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Only Restart exists here; DOTween also offers Yoyo and Incremental loops.
    /// </summary>
    public enum LoopType { Restart }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Func<Action<float>> begin; // reads the start value, gives the setter for a progress 0..1
        internal Action onComplete;
        internal int loops = 1;
        internal bool paused;
        Action<float> set;
        int cycle;

        internal virtual bool Dead => (object)target != null && target == null;
        internal virtual bool Targets(Object o) => (object)target == o;

        // Advances by dt; true once finished (elapsed - duration is then the time left over).
        internal virtual bool Step(float dt)
        {
            if (set == null && begin != null) set = begin();
            elapsed += dt;
            bool end = elapsed >= duration;
            float p = end ? 1 : elapsed / duration;
            set?.Invoke(p);
            if (!end) return false;
            if (loops < 0 || ++cycle < loops) { elapsed = 0; return false; }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int current;

        public Sequence Append(Tween t) { TweenRunner.running.Remove(t); items.Add(t); return this; }
        public Sequence AppendInterval(float interval) { items.Add(new Tween { duration = interval }); return this; }
        public Sequence Play() { paused = false; return this; }

        internal override bool Dead => items.Exists(t => t.Dead);
        internal override bool Targets(Object o) => items.Exists(t => t.Targets(o));

        internal override bool Step(float dt)
        {
            while (current < items.Count && items[current].Step(dt)) { dt = items[current].elapsed - items[current].duration; current++; }
            if (current < items.Count) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenRunner.Add(new Sequence());
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Every tween in this stub interpolates linearly; DOTween eases with OutQuad by default
        /// unless another ease is set.
        /// </summary>
        static Tweener To(Object target, float duration, Func<Action<float>> begin) => TweenRunner.Add(new Tweener { target = target, duration = duration, begin = begin });

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { var a = t.position; return p => t.position = Vector3.Lerp(a, end, p); });
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { var a = t.localScale; return p => t.localScale = Vector3.Lerp(a, end, p); });
        public static Tweener DOPivotX(this RectTransform t, float end, float duration) =>
            To(t, duration, () => { var a = t.pivot.x; return p => t.pivot = new Vector2(Mathf.Lerp(a, end, p), t.pivot.y); });
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration) =>
            To(t, duration, () => { var a = t.anchoredPosition.y; return p => t.anchoredPosition = new Vector2(t.anchoredPosition.x, Mathf.Lerp(a, end, p)); });
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            To(r, duration, () => { var a = r.color.a; return p => { var c = r.color; c.a = Mathf.Lerp(a, end, p); r.color = c; }; });

        // Pauses the running tweens of this target (sequences holding one too).
        public static void DOPause(this Component target)
        {
            foreach (var t in TweenRunner.running) if (t.Targets(target)) t.paused = true;
        }
    }

    // Steps the running tweens each frame; lives on a DontDestroyOnLoad object made when first needed.
    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static TweenRunner runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                running.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            running.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in running.ToArray())
                if (running.Contains(t) && (t.Dead || !t.paused && t.Step(Time.deltaTime))) running.Remove(t);
        }
    }
}
