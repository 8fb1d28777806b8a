/*
 * Shows the wallet's money in an animated counter. Show records the current amount, subscribes
 * UpdateValue to the wallet's valueChange event, plays the Spine "intro" animation and writes the
 * number. Hide unsubscribes, plays "outro" and scales the object to zero after a 0.2 s delay.
 * UpdateValue uses the animationState that Show sets, so Show must run before any wallet change
 * reaches it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;


public class CandiesCounterController : UIGameplayCounter
{
    public Wallet wallet;
    int currentValue;
    Spine.AnimationState animationState;

	void Start ()
    {
        base.Start();
	}

    public void Show()
    {
        currentValue = wallet.money;
        wallet.valueChange += UpdateValue;
        transform.localScale = new Vector3(1f, 1f, 1f);
        SkeletonGraphic skeletonGraphic = GetComponent<SkeletonGraphic>();
        animationState = skeletonGraphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
        UpdateValue(currentValue);
    }

    public void Hide()
    {
        wallet.valueChange -= UpdateValue;
        animationState.SetAnimation(0, "outro", false);
        transform.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetDelay(0.2f);
    }

    void UpdateValue(int newAmount)
    {
        // "addCandies" plays only when the amount did not drop and track 0 is idle or finished, so
        // it never cuts into a running intro or earlier add animation.
        if (newAmount >= currentValue && (animationState.GetCurrent(0) == null || animationState.GetCurrent(0).IsComplete))
        {
            animationState.SetAnimation(0, "addCandies", false);
        }
        currentValue = newAmount;

        foreach (Text text in texts)
        {
            text.DOText(newAmount.ToString(), 0.1f, true, ScrambleMode.None, null);
        }
    }
}
