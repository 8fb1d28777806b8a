// Stand-in for Unity's AudioClip, AudioSource and AudioListener (engine host): nothing is heard; a clip plays for its length on an audio clock that follows unscaled time and stops while AudioListener.pause is set.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioListener : Behaviour
    {
        static bool paused;
        static float pausedAt, pausedTotal;
        public static bool pause
        {
            get => paused;
            set { if (value == paused) return; if (value) pausedAt = Time.unscaledTime; else pausedTotal += Time.unscaledTime - pausedAt; paused = value; }
        }
        internal static float Clock => (paused ? pausedAt : Time.unscaledTime) - pausedTotal;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float rate = 1, position, last, oneShotEnd;
        bool playing;

        void Advance()
        {
            float now = AudioListener.Clock;
            if (playing) position += (now - last) * Mathf.Abs(rate);
            last = now;
            if (playing && !loop && (clip == null || position >= clip.length)) playing = false;
        }

        /// <summary>
        /// In this stub pitch can only be set; Unity's AudioSource.pitch can also be read.
        /// </summary>
        public float pitch { set { Advance(); rate = value; } }
        public bool isPlaying { get { Advance(); return playing || AudioListener.Clock < oneShotEnd; } }

        public void Play() { Advance(); position = 0; playing = true; }
        public void Stop() { Advance(); playing = false; position = 0; oneShotEnd = 0; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            float end = AudioListener.Clock + clip.length / Mathf.Max(Mathf.Abs(rate), 0.01f);
            oneShotEnd = Mathf.Max(oneShotEnd, end);
        }
    }
}
