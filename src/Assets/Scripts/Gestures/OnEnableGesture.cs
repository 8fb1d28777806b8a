/*
 * Dispatches its action on enable when onEnabled is true, otherwise on disable.
 */
using UnityEngine;

public class OnEnableGesture : Gesture {

	public bool onEnabled = true;
	
	void OnEnable () {
		if(!onEnabled){
			return;
		}

		ActionDetected();
	}

	void OnDisable () {
		if(onEnabled){
			return;
		}
		ActionDetected();
	}
}
