// Stand-in for the DOTween tweening library (DG.Tweening): real tweens of Vector3 values, driven by
// the engine's frame loop, with DOTween's default OutQuad ease, relative ends, loops and sequences.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart, Yoyo
    }

    public enum LogBehaviour
    {
        Default, Verbose, ErrorsOnly
    }

    public enum RotateMode
    {
        Fast
    }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started, killed;
        internal Object target;

        internal float Full
        {
            get { return loops < 0 ? float.MaxValue : duration * loops; }
        }

        // Puts the tween at a time from its start, loops included.
        internal bool Goto(float time)
        {
            if (!(target is null) && !target)
            {
                return true;
            }
            int loop = duration <= 0 ? 0 : (int)(time / duration);
            bool done = loops >= 0 && loop >= loops;
            float local = done ? duration : time - loop * duration;
            loop = done ? loops - 1 : loop;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            return done;
        }

        internal abstract void Apply(float time);
    }

    public class Tweener : Tween
    {
        internal DOGetter<Vector3> getter;
        internal DOSetter<Vector3> setter;
        internal Vector3 start, end;

        internal override void Apply(float time)
        {
            if (!started)
            {
                started = true;
                start = getter();
                end = relative ? start + end : end;
            }
            float x = duration <= 0 ? 1 : time / duration;
            setter(Vector3.LerpUnclamped(start, end, 1 - (1 - x) * (1 - x)));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        public Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((at, t));
            duration = System.Math.Max(duration, at + t.Full);
            return this;
        }

        public Sequence Append(Tween t)
        {
            lastAt = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastAt, t);
        }

        public float Duration(bool includeLoops = true)
        {
            return includeLoops ? Full : duration;
        }

        internal override void Apply(float time)
        {
            foreach (var (at, t) in items)
            {
                if (time >= at || t.started)
                {
                    t.Goto(System.Math.Clamp(time - at, 0, t.Full));
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var t = new Tweener { getter = getter, setter = setter, end = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                t.elapsed += dt;
                t.killed = t.Goto(t.elapsed);
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener On(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            var t = DOTween.To(getter, setter, end, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return On(t, () => t.position, v => t.position = v, end, duration);
        }

        public static Tweener DOMoveX(this Transform t, float end, float duration)
        {
            return On(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(end, 0, 0), duration);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            return On(t, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, end, 0), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return On(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration);
        }

        public static Tweener DOScaleY(this Transform t, float end, float duration)
        {
            return On(t, () => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), new Vector3(0, end, 0), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }
}
