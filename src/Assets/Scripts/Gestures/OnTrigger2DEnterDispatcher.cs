/*
 * Dispatches its action when a 2D trigger is entered, filtered by tag when colliderTag is not
 * empty; a positive times caps dispatches until Start or Reset refills counter.
 */
using UnityEngine;

public class OnTrigger2DEnterDispatcher : Dispatcher {


	public string colliderTag = "";
	public int times = 0;
	private int counter = 0;

	// Use this for initialization
	void Start () {
		counter = times;
	}

	public void Reset(){
		
		counter = times;
	}

	void OnTriggerEnter2D(Collider2D other) {

		if(colliderTag != "" && !other.gameObject.CompareTag(colliderTag)){
			return;
		}

		// With times zero or less there is no cap, and counter just keeps falling below zero.
		if(times > 0 && counter <= 0){
			return;
		}

		counter --;
		ActionDetected();
	}
}
