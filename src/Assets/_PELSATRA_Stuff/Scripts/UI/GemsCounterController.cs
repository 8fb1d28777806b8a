/*
 * Shows the player's gem total in a Spine-animated HUD counter and keeps it current through a
 * PlayerState subscription. Awake finds PlayerState on the object tagged "GlobalManager", fills
 * the label and subscribes. Start then caches the animation state, and OnDestroy removes the
 * subscription.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class GemsCounterController : UIGameplayCounter
{
    public UnityEngine.UI.Text gemLabel;

    private PlayerState playerState;

    private Spine.AnimationState animationState = null;

    private SkeletonGraphic skeletonGraphic;
    private void Awake()
    {
        playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
        skeletonGraphic = GetComponent<SkeletonGraphic>();

        gemLabel.text = playerState.GetGems().ToString();

        playerState.SubscribeToGemsChanges(UpdateGemsCounter);
    }

    /// <summary>
    /// animationState stays null until this runs, so earlier calls to Show, Hide or the gem
    /// callback skip the animation but still update the label.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        animationState = skeletonGraphic.AnimationState;
    }

    public void Show()
    {
        if (animationState != null)
        {
            animationState.SetAnimation(0, "intro", false);
        }
    }

    /// <summary>
    /// The scale-down waits 0.2 s and then takes 0.3 s, letting "outro" begin before the counter
    /// shrinks away.
    /// </summary>
    public void Hide()
    {
        if (animationState != null)
        {
            animationState.SetAnimation(0, "outro", false);
        }

        transform.DOScale(new Vector3(0f, 0f, 0f), 0.3f).SetDelay(0.2f);
    }

    private void UpdateGemsCounter(int gemsCount)
    {
        gemLabel.text = gemsCount.ToString();
        if (animationState != null)
        {
            animationState.SetAnimation(0, "addGems", false);
        }
    }

    void OnDestroy()
    {
        if (playerState != null)
        {
            playerState.UnsubscribeFromGemsChanges(UpdateGemsCounter);
        }
    }
}
