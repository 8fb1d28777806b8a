/*
 * Shows a comic panel when the manager allows video playback, and otherwise turns on a preloader
 * and disables itself. The comic panel ends on a button click or after 15 seconds, and either way
 * starts the prepared video. A coroutine then waits for the video to stop, fades the raw image and
 * moves to the next scene.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

[RequireComponent(typeof(AudioSource))]
public class PlayVideoAfterSplashScreen : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public UnityEvent OnPlaybackEnd;

    // Comics panel
    public RawImage rawImage;
    public Color color;

    public PreviewPanelManager panelManager;
    public GameObject panel;
    public Text text;
    public Text text2;
    public GameObject comicTrip;
    public GameObject rewardedPanel;

    public Button generalButton;

    public Preloader preloader;
    public Preloader preloader2;

    void Awake()
    {
        videoPlayer.Prepare();
    }

    void OnEnable()
    {
        if (PlayVideoManager.Instance.CanPlayVideo())
        {
            rewardedPanel.SetActive(false);

            panel.SetActive(false);
            comicTrip.SetActive(true);
            // The string must match the method name, because Invoke looks the method up by name.
            Invoke("ComicTripTimeEnd", 15);
            generalButton.onClick.AddListener(OnClickButton);
            preloader2.gameObject.SetActive(true);
        }
        else
        {
            preloader.gameObject.SetActive(true);
            gameObject.SetActive(false);
            panel.SetActive(false);
        }
    }

    void ComicTripTimeEnd()
    {
        OnClickButton();
    }

    void OnClickButton()
    {
        panel.SetActive(true);
        // Removing the listener and cancelling the timer stop a second run, for example the
        // 15-second call arriving after a click at 10 seconds.
        generalButton.onClick.RemoveListener(OnClickButton);
        CancelInvoke("ComicTripTimeEnd");

        PlayVideoManager.Instance.PlayVideo();
        videoPlayer.Play();

        Debug.Log("Video Played");

        StartCoroutine(Count());
    }

    private IEnumerator Count()
    {
        // The condition is checked each frame.
        yield return new WaitUntil(() => !videoPlayer.isPlaying);

        PlaybackFinished();
        // This runs as soon as the fade starts, so the scene change does not wait for
        // OnPlaybackEnd.
        PreviewPanelManager.Instance.GoToPlayScene2();
    }

    private void PlaybackFinished()
    {
        // OnPlaybackEnd fires only when the 0.3-second fade completes.
        rawImage.DOColor(color, 0.3f).OnComplete(() =>
        {
            OnPlaybackEnd?.Invoke();
        }).SetEase(Ease.InQuart);
    }

    public void StopVideoOnWindowClose()
    {
    }
}
