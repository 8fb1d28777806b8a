/*
 * Tweens this transform to the target with an ease-in curve. When the tween completes, it queues
 * the listed commands, and Update runs each one once its delay has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveToTarget : Command
{
	#region implemented abstract members of Command

    public Transform target;

    public List<FloatCommandPair> commands = new List<FloatCommandPair>();
    Queue<FloatCommandPair> commandsQueue;
    float accum = 0;

    public bool speedBased;
    public float time;

    void Awake()
    {
        commandsQueue = new Queue<FloatCommandPair>();
    }

    public override void Excecute ()
	{
        Vector3 _target;
        RectTransform rectTransform = target as RectTransform;

        if (rectTransform != null)
        {
            // A UI target's z is dropped so the move stays on the z = 0 plane.
            _target = rectTransform.position;
            _target.z = 0;
        }
        else _target = target.position;

        // Stops any tween already on this transform, so a new call replaces the old move.
        DOTween.Kill(transform, false);

		// With speedBased set, DOTween treats time as units per second, not duration.
		Tween movement = transform.DOMove (_target, time)
			.SetSpeedBased(speedBased)
			.SetEase (Ease.InQuad);

		if (commands.Count > 0) {
			movement.OnComplete (() => {
				DispatchCommand ();
			});
		}
	}

    protected void Update()
    {
        accum += Time.deltaTime;

        bool occur = true;
        // Runs every command that is due this frame, but only from the head of the queue, so
        // commands fire in list order.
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



    /// <summary>
    /// Restarts the clock and queues a copy of each pair that has a command, leaving the serialized
    /// list unchanged.
    /// </summary>
    public void DispatchCommand()
    {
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
    #endregion
}
