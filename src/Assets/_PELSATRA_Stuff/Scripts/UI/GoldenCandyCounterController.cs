/*
 * Shows the player's golden-candy total in a Spine-animated HUD counter. It reads and subscribes
 * to PlayerState, found on the "GlobalManager" tagged object, in Awake, caches the animation state
 * after the base Start, and unsubscribes in OnDestroy. Each change rewrites the label and plays
 * "addGold".
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class GoldenCandyCounterController : UIGameplayCounter
{
    public UnityEngine.UI.Text goldenCandyLabel;

    private PlayerState playerState;

    private Spine.AnimationState animationState = null;

    private SkeletonGraphic skeletonGraphic;

    private void Awake()
    {
        playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
        skeletonGraphic = GetComponent<SkeletonGraphic>();

        goldenCandyLabel.text = playerState.GetGoldenCandies().ToString();

        playerState.SubscribeToGoldenCandyChanges(UpdateGoldenCandyCounter);
    }

    protected override void Start()
    {
        base.Start();
        animationState = skeletonGraphic.AnimationState;
    }

    /// <summary>
    /// The scale is reset to 1 first, so a counter that Hide shrank to zero becomes visible again
    /// before "intro" plays.
    /// </summary>
    public void Show()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (animationState != null)
        {
            animationState.SetAnimation(0, "intro", false);
        }
    }

    /// <summary>
    /// "outro" starts at once, and the scale tween to zero begins after 0.2 s and lasts 0.3 s.
    /// </summary>
    public void Hide()
    {
        if (animationState != null)
        {
            animationState.SetAnimation(0, "outro", false);
        }

        transform.DOScale(new Vector3(0f, 0f, 0f), 0.3f).SetDelay(0.2f);
    }

    private void UpdateGoldenCandyCounter(int goldenCandyCount)
    {
        goldenCandyLabel.text = goldenCandyCount.ToString();
        if (animationState != null)
        {
            animationState.SetAnimation(0, "addGold", false);
        }
    }

    void OnDestroy()
    {
        if (playerState != null)
        {
            playerState.UnsubscribeFromGoldenCandyChanges(UpdateGoldenCandyCounter);
        }
    }
}
