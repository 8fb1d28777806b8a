/*
 * Runs the splash screen's Spine animation. Start plays intro, queues a looping loop, registers
 * itself on the play button controller and subscribes to Spine events. When the PlayIn event
 * fires, Loading shows a panel whose text colour pulses until the backend check clears or login
 * fails. It then hides the panel, activates the play button and shows the UI environment. The
 * Skeleton and AnimationState properties expose the Spine state to other controllers such as
 * PlayBtnController.
 */
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
    public GameObject loadingPanel;
    public Text loadingText;
    public Color maxLoadingColor;
    public Color minLoadingColor;

    public PlayBtnController playBtnController;
    public UIEnvironment uiEnvironment;

    private Skeleton skeleton;
    private Spine.AnimationState animationState;

    public Skeleton Skeleton
    {
        get
        {
            return skeleton;
        }
    }

    public Spine.AnimationState AnimationState
    {
        get
        {
            return animationState;
        }
    }

    private void Start()
    {
        var skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeleton = skeletonAnimation.Skeleton;
        animationState = skeletonAnimation.state;
        playBtnController.GetComponent<PlayBtnController>().splashController = this;
        animationState.SetAnimation(0, "intro", false);
        animationState.AddAnimation(0, "loop", true, 0f); // true <-> false -> keep animation

        // This is the same state as animationState, so every event it raises reaches Event.
        GetComponent<SkeletonAnimation>().state.Event += Event;
    }
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Other event names are ignored; each PlayIn starts another Loading coroutine.
        if (e.Data.Name == "PlayIn")
        {
            StartCoroutine(Loading());
        }
    }
    private IEnumerator Loading()
    {
        loadingPanel.SetActive(true);

        // Loops while the backend check flag stays set and login has not failed; either change
        // ends the wait on the next frame.
        while (BackendChecker.Instance.checkRestorePFTOPP && !Backend.Instance.logginFailed)
        {
            // PingPong sweeps the blend from 0 to 1 and back every two seconds; at Time.time 1.5
            // it gives 0.5, halfway between the colours.
            loadingText.color = Color.Lerp(minLoadingColor, maxLoadingColor, Mathf.PingPong(Time.time, 1));

            yield return null;
        }

        loadingPanel.SetActive(false);
        playBtnController.gameObject.SetActive(true);
        uiEnvironment.Show();

        yield break;
    }
}
