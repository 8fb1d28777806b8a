// Stand-in for Lean Touch (Carlos Wilkes, input for Unity): one finger fed by the engine's pointer, with down/drag/up/tap events.
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition, LastScreenPosition, StartScreenPosition;
        public float Age;

        public Ray GetRay()
        {
            var cam = Camera.main;
            return new Ray(cam.ScreenToWorldPoint(ScreenPosition), cam.transform.forward);
        }
    }

    public static class LeanTouch
    {
        public static System.Action<LeanFinger> OnFingerDown, OnFingerDrag, OnFingerUp, OnFingerTap;
        public static bool GuiInUse;
        public static float TapThreshold = 0.2f, SwipeThreshold = 50;
        /// <summary>
        /// Only one finger, from mouse button 0, exists in this stub; real Lean Touch tracks each
        /// touch as its own finger.
        /// </summary>
        static LeanFinger finger;

        static LeanTouch() { Host.Updating += Poll; }

        static void Poll()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                finger = new LeanFinger { ScreenPosition = pos, LastScreenPosition = pos, StartScreenPosition = pos };
                OnFingerDown?.Invoke(finger);
            }
            else if (finger != null)
            {
                finger.LastScreenPosition = finger.ScreenPosition;
                finger.ScreenPosition = pos;
                finger.Age += Time.unscaledDeltaTime;
                if (pos != finger.LastScreenPosition) OnFingerDrag?.Invoke(finger);
            }
            if (finger != null && Input.GetMouseButtonUp(0))
            {
                var f = finger;
                finger = null;
                OnFingerUp?.Invoke(f);
                if (f.Age <= TapThreshold && Vector2.Distance(f.StartScreenPosition, pos) <= SwipeThreshold) OnFingerTap?.Invoke(f);
            }
        }
    }
}
