/*
 * Plays the button's Spine intro on Start. OnClick plays the play animation on both the splash
 * skeleton and this button and hides the splash UI environment. splashController must be set
 * before any click, and SplashController assigns itself in its own Start.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class PlayBtnController : MonoBehaviour
{
    public Preloader preloader;
    public SplashController splashController;
    private Spine.AnimationState animationState;

    private void Start()
    {
        var skeletonGraphic = GetComponent<SkeletonGraphic>();
        animationState = skeletonGraphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
    }

    public void OnClick()
    {
        // AnimationState is read at click time, so it must already be filled by
        // SplashController.Start.
        var uiAnimation = splashController.AnimationState;
        uiAnimation.SetAnimation(0, "play", false);

        var splashUi = splashController.uiEnvironment;

        splashUi.Hide();
        animationState.SetAnimation(0, "play", false);
    }
}
