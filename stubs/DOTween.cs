// Stand-in for DOTween (DG.Tweening): linear tweens that advance with the engine's frames,
// sequences (Append, Join, AppendInterval), ids, relative moves, OnComplete and Complete.
// Written from this game's callers; not the package's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public class Tween
    {
        internal object id;
        internal TweenCallback onComplete;
        internal float duration, elapsed;
        internal bool relative, started, done;
        Action begin;
        Action<float> apply;

        internal Tween() { }
        internal Tween(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        // Moves the tween to a time from its start; returns true once it has reached its end.
        internal virtual bool Goto(float t)
        {
            if (done) return true;
            if (!started) { started = true; begin?.Invoke(); }
            elapsed = Math.Min(t, duration);
            apply?.Invoke(duration <= 0 ? 1f : elapsed / duration);
            if (elapsed < duration) return false;
            done = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(float duration, Action begin, Action<float> apply) : base(duration, begin, apply) { }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> parts = new List<(float, Tween)>();
        float lastStart;

        public Sequence Append(Tween t) { DOTween.running.Remove(t); lastStart = duration; parts.Add((duration, t)); duration += t.duration; return this; }
        public Sequence Join(Tween t) { DOTween.running.Remove(t); parts.Add((lastStart, t)); duration = Math.Max(duration, lastStart + t.duration); return this; }
        public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }

        internal override bool Goto(float t)
        {
            if (done) return true;
            started = true;
            elapsed = Math.Min(t, duration);
            foreach ((float at, Tween tween) in parts.ToList())
                if (elapsed >= at) tween.Goto(elapsed - at);
            if (elapsed < duration) return false;
            done = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        internal static T Run<T>(T t) where T : Tween { running.Add(t); return t; }

        public static Sequence Sequence() { return Run(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            // Progress goes to the value linearly here, and no ease can be set; DOTween eases a
            // new tween with OutQuad by default.
            return Run(new Tweener(duration, () => from = getter(), p => setter(from + (endValue - from) * p)));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Run(new Tweener(duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * p))));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            Color from = new Color();
            return Run(new Tweener(duration, () => from = getter(), p => setter(new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * p))));
        }

        /// <summary>Jumps the tweens with this id to their end; with callbacks, their OnComplete runs.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int count = 0;
            // Only a tween's id is matched here; DOTween's Complete also matches a tween's target,
            // so a DOMove made here without SetId is not completed by passing its Transform.
            foreach (Tween t in running.Where(t => Equals(t.id, targetOrId)).ToList())
            {
                if (!withCallbacks) t.onComplete = null;
                t.Goto(t.duration);
                running.Remove(t);
                count++;
            }
            return count;
        }

        internal static void KillAll() { running.Clear(); }

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in running.ToList())
                if (t.Goto(t.elapsed + deltaTime)) running.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        /// <summary>
        /// Only DOMove reads the relative flag in this stub; the To and ToAlpha tweens ignore it,
        /// whereas in DOTween SetRelative makes their end value count from the start value.
        /// </summary>
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = new Vector3(), to = endValue;
            Tweener tween = null;
            tween = new Tweener(duration, () => { from = target.position; to = tween.relative ? from + endValue : endValue; },
                p => target.position = from + (to - from) * p);
            return DOTween.Run(tween);
        }
    }
}
