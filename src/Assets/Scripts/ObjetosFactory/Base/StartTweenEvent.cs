/*
 * Plays the DOTween tween held in the tween field when executed.
 */
using UnityEngine;
using DG.Tweening;

public class StartTweenEvent : Command
{
    public Tween tween;
    #region Command implementation
    public override void Excecute()
    {
        tween.Play();
    }
    #endregion
}
