using UnityEngine;
using DG.Tweening;

public class stopTweenEvent : Command
{
    public Tween tween;

	#region Command implementation

	public override void Excecute ()
	{
        tween.Pause();
        tween.Restart(true);
	}
	#endregion
}
