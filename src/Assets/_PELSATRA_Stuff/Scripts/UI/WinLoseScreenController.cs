/*
 * Shows the end-of-level result screen when the game controller reports a win or a loss, and
 * handles that screen's buttons. Start hides the overlay and subscribes to onWin and onLose. Each
 * handler first invokes its UnityEvent, then a coroutine turns on the Spine result animation, the
 * matching buttons, the shadow and a sound; the star count and confetti appear only on a win. Each
 * button handler counts an interstitial and may show an ad, then plays the outro and, after half a
 * second, hands off to the preloader to leave or reload.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Spine;
using Spine.Unity;

public class WinLoseScreenController : MonoBehaviour
{
    public GameController gameController;
    public Preloader preloader;
    public GameObject shadow;
    public GameObject winButtons;
    public GameObject loseButtons;
    public SkeletonGraphic skeletonGraphic;

    public GameObject confetiParticlesLeft;
    public GameObject confetiParticlesRight;

    public GameObject serpentinaRight;
    public GameObject serpentinaRightPosition;

    public GameObject serpentinaLeft;
    public GameObject serpentinaLeftPosition;

    public Animator animator;
    public GameObject textController;

    public AudioClip winSound;
    public AudioClip loseSound;

    public UnityEvent OnWinEvent;
    public UnityEvent OnLoseEvent;

    void Start()
    {
        // The confetti emitters are moved onto the serpentina anchor positions here, and
        // ShowWinScreen activates them later.
        confetiParticlesLeft.transform.position = serpentinaLeftPosition.transform.position;
        confetiParticlesRight.transform.position = serpentinaRightPosition.transform.position;

        shadow.SetActive(false);
        winButtons.SetActive(false);
        loseButtons.SetActive(false);

        // Because the subscription happens in Start, a win or loss raised before this component
        // starts is not shown.
        gameController.onLose += OnLose;
        gameController.onWin += OnWin;
    }

    private IEnumerator ShowWinScreen(int babies)
    {

        // The win screen appears 3 seconds after onWin, while OnWinEvent has already fired without
        // delay.
        yield return new WaitForSeconds(3f);

        skeletonGraphic.gameObject.SetActive(true);

        skeletonGraphic.AnimationState.SetAnimation(0, "intro-win", false);
        skeletonGraphic.AnimationState.AddAnimation(0, "default-win", true, 0);

        confetiParticlesRight.SetActive(true);
        confetiParticlesLeft.SetActive(true);

        winButtons.SetActive(true);
        loseButtons.SetActive(false);
        shadow.SetActive(true);

        // Only exactly 5 babies earns 3 stars, 3 or more earns 2, and anything lower earns 1. So 6
        // gives 2 stars, and 0 or a negative count gives 1.
        if (babies == 5)
            animator.SetInteger("Stars", 3);

        else if (babies >= 3)
            animator.SetInteger("Stars", 2);

        else
            animator.SetInteger("Stars", 1);

        SoundManager.Instance.PlaySingle(winSound);

    }

    private void OnWin(int babies)
    {
        if (OnWinEvent != null)
        {
            OnWinEvent.Invoke();
        }

        StartCoroutine(ShowWinScreen(babies));
    }

    private IEnumerator ShowLoseScreen()
    {
        yield return new WaitForSeconds(0f);

        skeletonGraphic.gameObject.SetActive(true);

        skeletonGraphic.AnimationState.SetAnimation(0, "intro-lose", false);
        skeletonGraphic.AnimationState.AddAnimation(0, "default-lose", true, 0);

        loseButtons.SetActive(true);
        winButtons.SetActive(false);
        shadow.SetActive(true);

        SoundManager.Instance.PlaySingle(loseSound);

    }

    private void OnLose()
    {
        if (OnLoseEvent != null)
        {
            OnLoseEvent.Invoke();
        }

        StartCoroutine(ShowLoseScreen());
    }

    /// <summary>
    /// Both outro methods only replace track 0 with the outro clip and leave the buttons and shadow
    /// as they are.
    /// </summary>
    public void OnWinOutro()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "outro-win", false);
    }

    public void OnLoseOutro()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "outro-lose", false);
    }

    // Win
    public void WinCloseAndGoToProgressMap()
    {
        // The interstitial counter goes up on every press, before AllowInsterstitial is checked.
        // When an ad is allowed, the outro, the hiding and the navigation all run inside the ad
        // callback, so nothing changes on screen until that callback runs. The win paths also hide
        // the star animator.
        AdmobInterstitial.Instance.AddInterstitalCount();

        if (AdmobInterstitial.Instance.AllowInsterstitial())
        {
            GoogleAdMobController.Instance.ShowInterstitialAd(() =>
            {
                OnWinOutro();
                animator.gameObject.SetActive(false);
                textController.gameObject.SetActive(false);
                StartCoroutine(GoToProgressMap());
            });
        }
        else
        {
            OnWinOutro();
            animator.gameObject.SetActive(false);
            textController.gameObject.SetActive(false);
            StartCoroutine(GoToProgressMap());
        }
    }

    // Lose
    public void LoseCloseAndGoToProgressMap()
    {
        // Follows the same flow as the win version but never touches the animator, which
        // ShowLoseScreen does not set.
        AdmobInterstitial.Instance.AddInterstitalCount();

        if (AdmobInterstitial.Instance.AllowInsterstitial())
        {
            GoogleAdMobController.Instance.ShowInterstitialAd(() =>
            {
                OnLoseOutro();
                textController.gameObject.SetActive(false);
                StartCoroutine(GoToProgressMap());
            });
        }
        else
        {
            OnLoseOutro();
            textController.gameObject.SetActive(false);
            StartCoroutine(GoToProgressMap());
        }
    }

    /// <summary>
    /// The coroutine runs on this component, so if its GameObject is disabled during the wait,
    /// LaunchPreloader is never called.
    /// </summary>
    IEnumerator GoToProgressMap()
    {
        // Necessário para o alpha da fase zerar e não dar o crossfade do preloader
        yield return new WaitForSeconds(0.5f);

        preloader.LaunchPreloader("");
    }

    //////////////////////////////////////////////////////////////////////////

    // Win
    public void WinCloseAndReloadLevel()
    {
        // Reload version of WinCloseAndGoToProgressMap, with the same counting, ad check and
        // hiding, but it ends in ReloadLevel.
        AdmobInterstitial.Instance.AddInterstitalCount();

        if (AdmobInterstitial.Instance.AllowInsterstitial())
        {
            GoogleAdMobController.Instance.ShowInterstitialAd(() =>
            {
                OnWinOutro();
                animator.gameObject.SetActive(false);
                textController.gameObject.SetActive(false);
                StartCoroutine(ReloadLevel());
            });
        }
        else
        {
            OnWinOutro();
            animator.gameObject.SetActive(false);
            textController.gameObject.SetActive(false);
            StartCoroutine(ReloadLevel());
        }
    }

    // Lose
    public void LoseCloseAndReloadLevel()
    {
        AdmobInterstitial.Instance.AddInterstitalCount();

        if (AdmobInterstitial.Instance.AllowInsterstitial())
        {
            GoogleAdMobController.Instance.ShowInterstitialAd(() =>
            {
                OnLoseOutro();
                textController.gameObject.SetActive(false);
                StartCoroutine(ReloadLevel());
            });
        }
        else
        {
            OnLoseOutro();
            textController.gameObject.SetActive(false);
            StartCoroutine(ReloadLevel());
        }
    }

    /// <summary>
    /// Uses the same half-second delay as GoToProgressMap, so both exits behave alike before the
    /// preloader takes over.
    /// </summary>
    IEnumerator ReloadLevel()
    {
        // Necessário para o alpha da fase zerar e não dar o crossfade do preloader
        yield return new WaitForSeconds(0.5f);

        preloader.ReloadLevel();
    }
}
