// Stand-in for DOTween (DG.Tweening): a small working replacement — tweens, sequences, eases, the shortcuts
// the game uses and DOTweenPath, run once a frame from Host.LateTick. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { InQuad, OutQuad, InCirc }

    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1, loopsDone;
        internal bool unscaled, playing = true, started, killed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween() { TweenManager.running.Add(this); }
        internal abstract bool Alive { get; }
        internal virtual void Begin() { }
        internal abstract float Run(float dt); // one pass: the time left over once it ends, else -1
        internal abstract void Restart();

        // Delay, loops and completion; returns the time left over once complete, else -1.
        internal float Step(float dt)
        {
            if (killed) return Math.Max(dt, 0);
            if (!started)
            {
                if ((delay -= dt) > 0) return -1;
                dt = -delay;
                started = true;
                Begin();
            }
            while (true)
            {
                float left = Run(dt);
                if (left < 0) return -1;
                if (loops >= 0 && ++loopsDone >= Math.Max(loops, 1))
                {
                    killed = true;
                    try { onComplete?.Invoke(); }
                    catch (Exception e) { Debug.LogException(e); Host.Errors.Add(e); }
                    return left;
                }
                Restart();
                if (left <= 0) return -1;
                dt = left;
            }
        }

        internal static float Evaluate(Ease e, float p)
        {
            switch (e)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return 1 - (1 - p) * (1 - p);
                case Ease.InCirc: return 1 - MathF.Sqrt(1 - p * p);
                default: return p;
            }
        }
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action capture;
        internal Action<float> apply; // eased progress; 1 sets the end value exactly

        internal override bool Alive => target;
        internal override void Begin() => capture();
        internal override void Restart() => elapsed = 0;
        internal override float Run(float dt)
        {
            elapsed += dt;
            if (elapsed < duration - 1e-5f) { apply(Evaluate(ease, elapsed / duration)); return -1; }
            apply(1);
            return Math.Max(elapsed - duration, 0);
        }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            var t = new Tweener { target = target, duration = duration };
            t.capture = () => start = get();
            t.apply = k => set(t.elapsed >= t.duration - 1e-5f ? end : lerp(start, end, k));
            return t;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int index;

        internal override bool Alive => tweens.Count == 0 || tweens.Exists(t => t.Alive);
        public Sequence Append(Tween t)
        {
            TweenManager.running.Remove(t);
            tweens.Add(t);
            return this;
        }
        internal override void Restart()
        {
            index = 0;
            foreach (var t in tweens) { t.Restart(); t.loopsDone = 0; t.killed = false; }
        }
        internal override float Run(float dt)
        {
            for (; index < tweens.Count; index++)
            {
                if (!tweens[index].Alive) continue;
                if ((dt = tweens[index].Step(dt)) < 0) return -1;
            }
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static TweenManager() { Host.LateTick += Tick; }

        static void Tick()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.killed && !t.Alive) t.killed = true;
                if (!t.killed && t.playing) t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            running.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// An ease set on a Sequence has no effect in this stub, since only Tweener.Run reads it;
        /// DOTween eases the whole sequence timeline.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 L(Vector3 a, Vector3 b, float k) => Vector3.LerpUnclamped(a, b, k);
        static float F(float a, float b, float k) => a + (b - a) * k;

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
            => Tweener.To(t, () => t.position, v => t.position = v, end, duration, L);
        public static Tweener DOMoveX(this Transform t, float end, float duration)
            => Tweener.To(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration, F);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
            => Tweener.To(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration, F);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
            => Tweener.To(t, () => t.localScale, v => t.localScale = v, end, duration, L);
        // Rotations take the shortest way to the end rotation.
        public static Tweener DORotate(this Transform t, Vector3 endEuler, float duration)
            => Tweener.To(t, () => t.rotation, q => t.rotation = q, Quaternion.Euler(endEuler), duration, Quaternion.Slerp);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endEuler, float duration)
            => Tweener.To(t, () => t.localRotation, q => t.localRotation = q, Quaternion.Euler(endEuler), duration, Quaternion.Slerp);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration)
            => Tweener.To(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration, (a, b, k) => a + (b - a) * k);
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration)
            => Tweener.To(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end, duration, F);
    }

    // Walks from its start position through the world waypoints and back round, at constant speed. The
    // target is placed by the tween's own elapsed time, which stands still while paused.
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        /// <summary>
        /// The stub defaults to looping forever; DOTween's DOTweenPath defaults to one loop.
        /// </summary>
        public int loops = -1;
        public bool autoPlay = true;
        [NonSerialized] PathTween tween;

        void Start()
        {
            if (wps == null || wps.Count == 0) return;
            // This stub always walks a closed loop from the start position through every waypoint
            // and back; DOTween's DOTweenPath returns to the start only when isClosedPath is set.
            var points = new List<Vector3> { transform.position };
            points.AddRange(wps);
            float length = 0;
            for (int i = 0; i < points.Count; i++) length += Vector3.Distance(points[i], points[(i + 1) % points.Count]);
            tween = new PathTween { path = this, points = points, length = length, lapTime = Math.Max(duration, 1e-4f), laps = loops, playing = autoPlay };
        }

        public void DOPlay() { if (tween != null) tween.playing = true; }
        public void DOPause() { if (tween != null) tween.playing = false; }

        sealed class PathTween : Tween
        {
            internal DOTweenPath path;
            internal List<Vector3> points;
            internal float length, lapTime, elapsed;
            internal int laps;

            internal override bool Alive => path;
            internal override void Restart() { }
            internal override float Run(float dt)
            {
                var t = path.transform;
                elapsed += dt;
                if (laps >= 0 && elapsed >= lapTime * Math.Max(laps, 1))
                {
                    t.position = points[0];
                    return elapsed - lapTime * Math.Max(laps, 1);
                }
                float d = elapsed % lapTime / lapTime * length;
                for (int i = 0; i < points.Count; i++)
                {
                    var next = points[(i + 1) % points.Count];
                    float seg = Vector3.Distance(points[i], next);
                    if (d <= seg) { t.position = Vector3.MoveTowards(points[i], next, d); return -1; }
                    d -= seg;
                }
                t.position = points[0];
                return -1;
            }
        }
    }
}
