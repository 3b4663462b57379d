// Working replacement for DOTween (DG.Tweening), the members the scripts call: tweens that
// interpolate on the engine's frames, run by a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad, OutBack }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal bool started, paused;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action startup;
        internal Action<float> apply;
        internal Vector3[] path;

        internal static float Evaluate(Ease ease, float t)
        {
            // Every ease but OutBack comes out linear here, including the default OutQuad. DOTween
            // eases OutQuad as a quadratic slow-down toward the end, so t = 0.5 gives 0.5 here but
            // 0.75 in DOTween.
            if (ease != Ease.OutBack) return t;
            const float c1 = 1.70158f, c3 = c1 + 1;
            return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
        }

        internal void Init()
        {
            if (started) return;
            started = true;
            startup();
        }

        /// <summary>Advances the tween; true once it has ended and is dropped.</summary>
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            if (paused) return false;
            elapsed += dt;
            if (elapsed < delay - 1e-6f) return false;
            Init();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(Evaluate(ease, t));
            if (t < 1) return false;
            try { onComplete?.Invoke(); }
            catch (Exception e) { Engine.Report(e); }
            return true;
        }

        /// <summary>CatmullRom through the path's points, the progress spread by the chords' lengths.</summary>
        internal Vector3 PointOnPath(float perc)
        {
            var p = path;
            if (p.Length == 1) return p[0];
            var lengths = new float[p.Length - 1];
            for (int i = 0; i < lengths.Length; i++) lengths[i] = (p[i + 1] - p[i]).magnitude;
            float total = lengths.Sum(), at = Math.Clamp(perc, 0, 1) * total;
            int s = 0;
            while (s < lengths.Length - 1 && at > lengths[s]) at -= lengths[s++];
            float u = lengths[s] <= 0 ? 1 : at / lengths[s];
            Vector3 p0 = p[Math.Max(s - 1, 0)], p1 = p[s], p2 = p[s + 1], p3 = p[Math.Min(s + 2, p.Length - 1)];
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }

    public class Tweener : Tween { }

    /// <summary>The hidden object's script: advances every tween each frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                var g = new GameObject("[DOTween]") { hidden = true };
                DontDestroyOnLoad(g);
                instance = g.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        void Update()
        {
            foreach (var t in tweens.ToList())
                if (tweens.Contains(t) && t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float duration, Action startup, Action<float> apply) =>
            TweenRunner.Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });

        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            var from = Vector3.zero;
            return Make(t, duration, () => from = t.position, e => t.position = Vector3.Lerp(from, to, e));
        }

        public static Tweener DOMoveX(this Transform t, float to, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.position.x, e => { var p = t.position; p.x = from + (to - from) * e; t.position = p; });
        }

        public static Tweener DOMoveY(this Transform t, float to, float duration)
        {
            float from = 0;
            return Make(t, duration, () => from = t.position.y, e => { var p = t.position; p.y = from + (to - from) * e; t.position = p; });
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            var from = Vector3.zero;
            return Make(t, duration, () => from = t.localScale, e => t.localScale = Vector3.Lerp(from, to, e));
        }

        public static Tweener DOFade(this SpriteRenderer r, float to, float duration)
        {
            float from = 0;
            return Make(r, duration, () => from = r.color.a, e => { var c = r.color; c.a = from + (to - from) * e; r.color = c; });
        }

        /// <summary>Moves along a path from the current position through the waypoints.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Tweener tween = null;
            // pathType, pathMode, resolution and gizmoColor are ignored, and the path always runs
            // as a CatmullRom curve from the current position through the waypoints. DOTween's
            // default PathType.Linear moves in straight segments between them instead.
            tween = Make(t, duration, () => tween.path = new[] { t.position }.Concat(path).ToArray(),
                e => t.position = tween.PointOnPath(e));
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>Rotation is left alone.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead) => t;
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }
        public static void ForceInit(this Tween t) => t.Init();
        public static Vector3 PathGetPoint(this Tween t, float pathPercentage) => t.PointOnPath(pathPercentage);
        public static void Kill(this Tween t, bool complete = false)
        {
            TweenRunner.Remove(t);
            if (!complete) return;
            t.Init();
            t.apply(1);
            t.onComplete?.Invoke();
        }
    }
}
