// Stand-in for the Spine runtime (spine-csharp, Esoteric Software): AnimationState and TrackEntry (tracks, queue, events, completes).
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        public Animation Animation => animation;
        public bool IsComplete => time >= animation.duration;
        internal bool loop, started;
        internal float time, delay;
        internal int loops;
        internal TrackEntry next;
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event EventDelegate Event;
        public event CompleteDelegate Complete;
        public float TimeScale = 1;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int track) => track < tracks.Count ? tracks[track] : null;

        public void ClearTracks() => tracks.Clear();

        public void ClearTrack(int track) { if (track < tracks.Count) tracks[track] = null; }

        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            while (tracks.Count <= track) tracks.Add(null);
            return tracks[track] = NewEntry(name, loop);
        }

        // delay > 0: seconds after the previous entry starts; delay <= 0: after it ends, plus delay.
        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var last = GetCurrent(track);
            if (last == null) { var first = SetAnimation(track, name, loop); first.delay = delay; return first; }
            while (last.next != null) last = last.next;
            var e = NewEntry(name, loop);
            e.delay = delay <= 0 ? delay + last.animation.duration : delay;
            return last.next = e;
        }

        /// <summary>
        /// An animation name that the skeleton data lacks gives an empty, zero-length animation in
        /// this stub, whereas spine-csharp's SetAnimation and AddAnimation throw an
        /// ArgumentException.
        /// </summary>
        TrackEntry NewEntry(string name, bool loop) =>
            new TrackEntry { animation = data.FindAnimation(name) ?? new Animation(name, 0), loop = loop };

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                float dt = delta;
                while (e != null)
                {
                    if (e.delay > 0)
                    {
                        e.delay -= dt;
                        if (e.delay > 0) break;
                        dt = -e.delay; e.delay = 0;
                    }
                    float target = e.time + dt;
                    var n = e.next;
                    Advance(i, e, n != null && n.delay <= target ? System.Math.Max(n.delay, e.time) : target);
                    if (GetCurrent(i) != e || (n = e.next) == null || n.delay > e.time) break;
                    dt = target - n.delay;
                    n.delay = 0;
                    tracks[i] = e = n;
                }
            }
        }

        void Advance(int track, TrackEntry e, float to)
        {
            float lo = e.started ? e.time : -1, d = e.animation.duration;
            e.started = true;
            e.time = to;
            if (e.loop && d <= 0) { Complete?.Invoke(this, track, ++e.loops); return; }
            int last = e.loop ? (int)(to / d) : 0;
            for (int n = e.loop ? (int)(System.Math.Max(lo, 0) / d) : 0; n <= last; n++)
            {
                float a = lo - n * d, b = to - n * d;
                foreach (var ev in e.animation.events.ToArray())
                    if (ev.Time > a && ev.Time <= b && GetCurrent(track) == e) Event?.Invoke(this, track, ev);
                if (b >= d && a < d && GetCurrent(track) == e) Complete?.Invoke(this, track, ++e.loops);
                if (GetCurrent(track) != e) return;
            }
        }
    }
}
