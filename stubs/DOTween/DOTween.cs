// Stand-in for the DOTween tweening library: the tweens, settings and shortcuts the game calls, run on game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, InOutQuad, InOutQuart }

    public enum LoopType { Yoyo = 1 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool paused, killed, started;

        internal abstract void Begin();
        internal abstract void Apply(float p);

        // Advances by dt; returns false once the tween is over.
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; }
            if (paused) return true;
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return true;
                dt = -delay;
                started = true;
                Begin();
            }
            elapsed += dt;
            int legs = loops == 0 ? 1 : loops;
            if (legs > 0 && elapsed >= duration * legs)
            {
                Apply(loopType == LoopType.Yoyo && legs % 2 == 0 ? 0f : 1f);
                killed = true;
                onComplete?.Invoke();
                return false;
            }
            if (duration <= 0) { Apply(1f); return true; }
            int leg = (int)(elapsed / duration);
            float t = elapsed / duration - leg;
            Apply(loopType == LoopType.Yoyo && leg % 2 == 1 ? Eval(ease, 1f - t) : Eval(ease, t));
            return true;
        }

        static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    // Tweens some axes of a Vector3 property of a transform; axes not tweened are left to others.
    public class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 to;
        readonly bool x, y, z;
        Vector3 from;

        internal Tweener(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, bool x, bool y, bool z)
        {
            target = t; this.get = get; this.set = set; this.to = to; this.duration = duration;
            this.x = x; this.y = y; this.z = z;
            DOTween.Add(this);
        }

        internal override void Begin() => from = get();

        internal override void Apply(float p)
        {
            Vector3 v = get();
            if (x) v.x = from.x + (to.x - from.x) * p;
            if (y) v.y = from.y + (to.y - from.y) * p;
            if (z) v.z = from.z + (to.z - from.z) * p;
            set(v);
        }
    }

    public static class DOTween
    {
        static TweenRunner runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(t);
        }

        internal static IEnumerable<Tween> All => runner == null ? Array.Empty<Tween>() : runner.tweens;

        // Ends, without completing, the tweens whose target is targetOrTween and the tween itself.
        public static int Kill(object targetOrTween)
        {
            int n = 0;
            foreach (var t in All)
                if (!t.killed && (ReferenceEquals(t, targetOrTween) || ReferenceEquals(t.target, targetOrTween))) { t.killed = true; n++; }
            return n;
        }
    }

    // DOTween's object in the scene: advances every tween each frame on game time.
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float dt = Time.deltaTime;
            for (int i = 0, n = tweens.Count; i < n && i < tweens.Count; i++) tweens[i].Step(dt);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, new Vector3(endValue, 0, 0), duration, true, false, false);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, new Vector3(0, endValue, 0), duration, false, true, false);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration, true, true, true);

        public static int DOPause(this Transform t)
        {
            int n = 0;
            foreach (var tw in DOTween.All)
                if (!tw.killed && !tw.paused && ReferenceEquals(tw.target, t)) { tw.paused = true; n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>
        /// Loops and loop type are changed here even after the tween has started, while DOTween
        /// ignores SetLoops once a tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
