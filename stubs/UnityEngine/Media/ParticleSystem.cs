// Stand-in for Unity's ParticleSystem (engine host): nothing is simulated; it emits from Play until Stop and its particles live 5 s of scaled game time longer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        const float lifetime = 5;
        float stopAt = float.NegativeInfinity;
        bool playing;

        public bool isPlaying => playing;
        /// <summary>
        /// Never above one here, unlike Unity's live particle count.
        /// </summary>
        public int particleCount => playing || Time.time < stopAt + lifetime ? 1 : 0;

        public void Play() => playing = true;
        public void Stop() { if (playing) stopAt = Time.time; playing = false; }
    }
}
