/*
 * Calls ActionDetected after a random delay between minTime and maxTime, restarting the clock each
 * time, until times firings; times 0 means no limit, and with repeat false OnEnable forces a
 * single firing.
 */
using System;
using UnityEngine;

public class TimeBasedDispatcher : Dispatcher {

	public string id = "";
	public int times = 1;
	public float minTime = 0f;
	public float maxTime;
	public bool repeat = false;

	private int count = 0;
	private float time;
	private float internalAccum = 0;

	public void OnEnable(){
		if(!repeat){
			times = 1;
		}
		time = UnityEngine.Random.Range(minTime, maxTime);
		count = 0;
		internalAccum = 0;
	}

	void Update () {
		if(times == 0 || count < times){
			internalAccum += Time.deltaTime;
			if(internalAccum >= time){
				count ++;
				ActionDetected();
				time = UnityEngine.Random.Range(minTime, maxTime) + commands[commands.Count-1].first;
				internalAccum = 0f;
			}
		}
		base.Update();
	}
}
