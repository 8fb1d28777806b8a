/*
 * Dispatches its action on every finger down or drag that hits this object; a positive
 * touchCounter limits dispatches per enable, zero or less means unlimited.
 */
using UnityEngine;
using Lean;

public class TouchGesture : Gesture{

	public int touchCounter = 0;

	private int count = 0;

	void OnEnable(){
		LeanTouch.OnFingerDown += OnTouch;
		LeanTouch.OnFingerDrag += OnTouch;
		// Re-enabling refills the allowance.
		count = touchCounter;
	}

	void OnDisable(){
		LeanTouch.OnFingerDown -= OnTouch;
		LeanTouch.OnFingerDrag -= OnTouch;
	}

	void OnTouch (LeanFinger finger) {
		
		if(count <=0 && touchCounter > 0){
			return;
		}

		if(hit(finger)){
			ActionDetected();
			count--;
		}
	}
}
