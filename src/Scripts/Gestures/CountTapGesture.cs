/*
 * Fires the gesture's action after tapsNeeded taps for which hit is true, ignoring taps while
 * LeanTouch reports the GUI in use.
 */
using UnityEngine;
using Lean;

public class CountTapGesture : Gesture
{
    public int tapsNeeded;

    public int tapCount;

	void OnEnable () {
		LeanTouch.OnFingerTap += OnTap;

		Reset ();
	}

	void OnDisable () {
		LeanTouch.OnFingerTap -= OnTap;
	}

	void Update () {
        base.Update();
    }

	void OnTap(LeanFinger finger){

		if( LeanTouch.GuiInUse ){
			return;
		}

		if (hit(finger)) {
			tapCount++;

            // With tapsNeeded 3, the third hit fires and the count restarts; enabling also resets
            // it.
            if (tapCount == tapsNeeded) {
                ActionDetected();
                tapCount = 0;
            }
        }
	}

	public void Reset(){
		tapCount = 0;
	}
}
