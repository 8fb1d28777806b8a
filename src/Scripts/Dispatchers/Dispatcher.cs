/*
 * Runs its command list on a delay after each action. ActionDetected resets the clock and queues a
 * copy of every pair that has a command. Update adds frame time and executes queued commands whose
 * delay has been reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Dispatcher : MonoBehaviour
{
	public List<FloatCommandPair> commands = new List<FloatCommandPair> ();

	protected Queue<FloatCommandPair> commandsQueue;
    float accum = 0;

	void Awake(){
		commandsQueue = new Queue<FloatCommandPair>();
	}

	protected void Update(){
		accum += Time.deltaTime;

        bool occur = true;
        // Runs all due commands in one frame but stops at the first one that is not due. Queue
        // order therefore matters: a longer delay listed earlier holds back shorter ones behind
        // it.
        while (commandsQueue.Count > 0 & occur)
        {
            occur = false;
            if (accum >= commandsQueue.Peek().first)
            {
                commandsQueue.Dequeue().second.Excecute();
                occur = true;
            }
        }
	}

	protected void ActionDetected(){
        accum = 0;

        for (int i = 0, commandsSize = commands.Count; i < commandsSize; i++)
        {
            if (commands[i].second != null)
            {
                var pair = commands[i].Copy();
                pair.first += accum;
                commandsQueue.Enqueue(pair);
            }
        }
	}
}
