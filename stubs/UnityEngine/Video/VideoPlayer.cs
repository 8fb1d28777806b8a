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
        public bool isLooping;
        double time;
        bool playing;
        [System.NonSerialized] bool hooked;
        public bool isPlaying => playing;
        VideoClip urlClip;
        // A url names a file that is not here: it plays as a placeholder clip of VideoClip's default length.
        double length => clip != null ? clip.length : (urlClip ??= new VideoClip { name = url }).length;

        public void Prepare() { }
        public void Play() { playing = true; Hook(true); }
        public void Stop() { playing = false; time = 0; Hook(false); }

        void Hook(bool on) { if (on == hooked) return; hooked = on; if (on) Host.Updating += Tick; else Host.Updating -= Tick; }

        void Tick()
        {
            if (this == null) { Hook(false); return; }
            time += Time.unscaledDeltaTime;
            if (time < length) return;
            if (isLooping) time = 0; else { playing = false; time = 0; Hook(false); }
            loopPointReached?.Invoke(this);
        }
    }
}
