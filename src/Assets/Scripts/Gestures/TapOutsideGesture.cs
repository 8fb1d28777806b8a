/*
 * Counts finger-down taps that miss this object and dispatches its action after tapsNeeded of
 * them, each within maxDelayBetweenTaps of the previous one, subscribing only while enabled.
 */
using UnityEngine;
using Lean;

public class TapOutsideGesture : Gesture{

	public int tapsNeeded;
	private int tapCount = 0;

	public float maxDelayBetweenTaps;
	private float timer = 0;
	
	void OnEnable(){
		LeanTouch.OnFingerDown += OnTap;
	}

	void OnDisable(){
		LeanTouch.OnFingerDown -= OnTap;
	}

	void Update(){
		timer -= Time.deltaTime;
		base.Update();
	}

	void OnTap (LeanFinger finger) {
		
		if(LeanTouch.GuiInUse){
			return;
		}
		
		if(!hit(finger)){
			// An expired timer drops a partial run, so the count starts again.
			if(timer <=0){
				tapCount = 0;
			}
			// With tapsNeeded 3, taps give 1, 2, then 0, which dispatches and begins the next run
			// from zero.
			tapCount = (tapCount + 1)%tapsNeeded;
			if(tapCount == 0)
				ActionDetected();
			
			timer = maxDelayBetweenTaps;
		}
	}
}
