// Stand-in for DOTween (DG.Tweening, Demigiant): tweens that advance with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCubic, InOutCubic, InQuart, OutExpo, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum LogBehaviour { ErrorsOnly }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        /// <summary>
        /// This stub ignores all arguments and does nothing, unlike DOTween, which applies
        /// recycling, safe mode and log settings here.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Host.Updating += Update; }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.Dead()) t.Kill();
                else if (t.playing) t.Advance(Time.deltaTime * t.timeScale);
            }
        }

        internal static int Each(object target, Action<Tween> a)
        {
            var found = tweens.FindAll(t => ReferenceEquals(t.target, target));
            found.ForEach(a);
            return found.Count;
        }

        public static int Kill(object target, bool complete = false) => Each(target, t => t.Kill(complete));

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
            => Conv.V(null, getter, setter, endValue, duration);

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
            => Conv.Alpha(null, getter, setter, endValue, duration);
    }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal object target;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1, loop, done;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, relative, started, complete, killed, playing = true;
        internal Action onComplete, onUpdate, onStepComplete;

        internal abstract void Startup();
        internal abstract void Render(float local, int loop);
        internal virtual bool Dead() => target is UnityEngine.Object o && o == null;
        float Full => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Advance(float dt)
        {
            if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
            Goto(elapsed + dt);
            if (complete) this.Kill();
        }

        // Puts the tween at position p (loops included), rendering it and raising the callbacks it passes.
        internal void Goto(float p)
        {
            if (!started) { started = true; Startup(); }
            float full = Full;
            p = Math.Clamp(p, 0, full);
            int l = p >= full ? loops - 1 : duration > 0 ? (int)(p / duration) : 0;
            if (l > loop) Render(duration, loop);
            Render(l > 0 ? p - l * duration : p, l);
            int d = p >= full ? loops : l;
            bool stepped = d > done, completed = p >= full && !complete;
            elapsed = p; loop = l; done = d; complete = p >= full;
            onUpdate?.Invoke();
            if (stepped && !killed) onStepComplete?.Invoke();
            if (completed && !killed) onComplete?.Invoke();
        }

        public void Play() => playing = true;
        public void Pause() => playing = false;

        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            if (started) Goto(0);
            delayLeft = includeDelay ? delay : 0;
            playing = true;
        }

        public bool IsActive() => !killed;
        public float Elapsed() => elapsed;
        public float Duration() => Full;
    }

    public class Tweener : Tween
    {
        internal Func<float[]> get;
        internal Action<float[]> set;
        internal float[] from, end;
        internal Func<float[], float[], float, float[]> at = Conv.Lerp;
        internal Func<float[], float[], float> len = Conv.Dist;

        internal override void Startup()
        {
            from = get();
            if (relative) end = Conv.Add(from, end);
            if (speedBased) duration = len(from, end) / duration;
        }

        internal override void Render(float local, int l)
        {
            float t = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && l % 2 == 1) t = 1 - t;
            set(at(from, end, Conv.Eval(ease, t)));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(Tween t, float at)> items = new List<(Tween, float)>();
        float last, prev;
        int seqLoop;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(last, t);

        public Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            at += t.delay;
            t.delay = t.delayLeft = 0;
            if (t.loops < 0) t.loops = 1;
            items.Add((t, last = at));
            duration = Math.Max(duration, at + t.Duration());
            return this;
        }

        internal override void Startup() { }
        internal override bool Dead() => items.Exists(i => i.t.Dead());

        // Nested tweens start (take their start values) when the sequence first reaches them.
        internal override void Render(float local, int l)
        {
            if (loopType == LoopType.Yoyo && l % 2 == 1) local = duration - local;
            if (l != seqLoop && loopType == LoopType.Restart)
            {
                for (int i = items.Count - 1; i >= 0; i--) if (items[i].t.started) items[i].t.Goto(0);
                prev = 0;
            }
            seqLoop = l;
            float lo = Math.Min(prev, local), hi = Math.Max(prev, local);
            bool back = local < prev;
            for (int k = 0; k < items.Count; k++)
            {
                var (t, at) = items[back ? items.Count - 1 - k : k];
                if (hi >= at && lo <= at + t.Duration()) t.Goto(local - at);
            }
            prev = local;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        /// <summary>
        /// Recycling is ignored here, unlike DOTween, which marks the tween for reuse.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, Action action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, Action action) where T : Tween { t.onStepComplete = action; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && t.loops > 0) t.Goto(t.Duration());
            t.killed = true;
            DOTween.Remove(t);
        }
    }
}
