// Stand-in for Chronos (Ludiq, time control for Unity): global clocks by key and the timelines that follow them.
using UnityEngine;

namespace Chronos
{
    public abstract class Clock : MonoBehaviour
    {
        public float localTimeScale = 1;
        public bool paused;
        float lerpFrom, lerpTo, lerpTime, lerpDuration;
        bool lerping;

        public float timeScale => paused ? 0 : localTimeScale * Time.timeScale;

        public void LerpTimeScale(float target, float duration)
        {
            lerpFrom = localTimeScale; lerpTo = target; lerpDuration = duration; lerpTime = 0; lerping = true;
        }

        protected void Update()
        {
            if (!lerping) return;
            lerpTime += Time.unscaledDeltaTime;
            localTimeScale = Mathf.Lerp(lerpFrom, lerpTo, lerpTime / lerpDuration);
            lerping = lerpTime < lerpDuration;
        }
    }

    public class GlobalClock : Clock
    {
        public string key = "Root";

        internal static GlobalClock Find(string key) => System.Array.Find(FindObjectsOfType<GlobalClock>(), c => c.key == key);
    }

    public class Timeline : MonoBehaviour
    {
        public string globalClockKey = "Root";
        GlobalClock found;

        public Clock clock => found != null ? found : (found = GlobalClock.Find(globalClockKey));
        public float timeScale => clock.timeScale;
        public float deltaTime => Time.unscaledDeltaTime * timeScale;

        /// <summary>
        /// This stub only runs forward and never keeps backward, unlike Chronos, which records it
        /// to undo the change when time rewinds.
        /// </summary>
        public void Do<T>(bool repeatable, System.Func<T> forward, System.Action<T> backward) => forward();
    }
}
