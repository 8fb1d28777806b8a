// Stand-in for Unity's ParticleSystem (engine host): nothing is simulated; it emits for main.duration of scaled game time (or until Stop unless looping) and its particles live main.startLifetime longer.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float duration = 5, lifetime = 5, start, stopAt = float.NegativeInfinity, clearedAt = float.NegativeInfinity;
        bool loop = true, playing;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float startLifetime { get => ps.lifetime; set => ps.lifetime = value; }
        }

        public MainModule main => new MainModule(this);

        float EmitEnd => playing ? (loop ? float.PositiveInfinity : start + duration) : stopAt;
        public bool isPlaying => Time.time < EmitEnd;
        public int particleCount => isPlaying || (Time.time < EmitEnd + lifetime && clearedAt < EmitEnd) ? 1 : 0;

        public void Play() { if (isPlaying) return; start = Time.time; playing = true; }
        public void Stop() { if (playing) stopAt = Mathf.Min(EmitEnd, Time.time); playing = false; }
        public void Clear() => clearedAt = Time.time;
    }
}
