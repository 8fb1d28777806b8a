/*
 * Rewinds the assigned tween to its start, delay included, and leaves it paused there.
 */
using UnityEngine;
using DG.Tweening;

public class stopTweenEvent : Command
{
    public Tween tween;

	#region Command implementation

	public override void Excecute ()
	{
        tween.Restart(true);
        tween.Pause();
	}
	#endregion
}
