// Stand-in for Unity's UnityEngine.Video.VideoPlayer and VideoClip (engine host): nothing is shown; a clip plays for its length of unscaled time, counted each frame on Host.Updating, then raises loopPointReached.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length = 1;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public VideoClip clip;
        public string url;
        double time;
        [System.NonSerialized] bool playing;
        public bool isPlaying => playing;
        VideoClip urlClip;
        // A url names a file that is not here: it plays as a placeholder clip of VideoClip's default length.
        double length => clip != null ? clip.length : (urlClip ??= new VideoClip { name = url }).length;

        /// <summary>
        /// Does nothing here, unlike Unity, where Prepare loads the clip ahead of Play.
        /// </summary>
        public void Prepare() { }
        public void Play() => Hook(true);
        public void Stop() { time = 0; Hook(false); }

        void Hook(bool on) { if (on == playing) return; playing = on; if (on) Host.Updating += Tick; else Host.Updating -= Tick; }

        void Tick()
        {
            if (this == null) { Hook(false); return; }
            time += Time.unscaledDeltaTime;
            if (time < length) return;
            Stop();
            loopPointReached?.Invoke(this);
        }
    }
}
