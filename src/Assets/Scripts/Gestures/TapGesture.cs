/*
 * Counts LeanTouch taps that pass hit while enabled and calls ActionDetected once tapsNeeded taps
 * land, each within maxDelayBetweenTaps of the last.
 */
using UnityEngine;
using Lean;

public class TapGesture : Gesture{

	public int tapsNeeded;
	private int tapCount = 0;

	public float maxDelayBetweenTaps;
	private float timer = 0;
	public int repeat = 0;
	private int countRepeat;
	private int myCount;

	void OnEnable(){
		countRepeat = repeat;
		LeanTouch.OnFingerTap += OnTap;
	}

	void OnDisable(){
		LeanTouch.OnFingerTap -= OnTap;
		myCount = 0;
	}

	void Update(){
		timer -= Time.deltaTime;
		base.Update();
	}

	void OnTap (LeanFinger finger) {
		
		if(hit(finger)){
			// With repeat above 0, detection stops after repeat firings; 0 means no limit.
			if(repeat > 0 && countRepeat <=0)
				return;
			
			if(timer <=0){
				tapCount = 0;
			}

			// With tapsNeeded 2, taps go 1 then 0, and 0 fires.
			tapCount = (tapCount + 1)%tapsNeeded;
			myCount++;
			if(tapCount == 0) {

                if (name == "Sell" && myCount > 2)
                    return;
                
                countRepeat--;
                ActionDetected();
			}
			
			timer = maxDelayBetweenTaps;
		}
	}
}
