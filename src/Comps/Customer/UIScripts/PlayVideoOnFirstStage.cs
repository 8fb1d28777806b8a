/*
 * Shows an intro video when the current stage is named Ch01_St01 and disables itself on any other
 * stage. On enable it starts playback, and a tenth of a second later it presses the pause button
 * and runs the pause command. When the video ends it repeats those two calls and fades the raw
 * image to the chosen color before raising OnPlaybackEnd. Disabling unsubscribes and stops
 * playback.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Clase encargada de hacer correr video en la primera etapa del nivel 1
/// </summary>
[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(AudioSource))]
public class PlayVideoOnFirstStage : MonoBehaviour
{
    IVideoPlayback videoPlayback;

    public PauseBtnController pauseBtn;
    public FlipFlopCommand pause;

    // State playback
    public UnityEvent OnPlaybackEnd;

    // Comics panel
    public RawImage rawImage;
    public Color color;


    void Awake()
    {
        SetupUnityEditor();
        SetupAndroid();
    }

    private void SetupUnityEditor()
    {
    }

    void SetupAndroid()
    {
        // This is always the Android implementation, since SetupUnityEditor does nothing, and the
        // cast in OnEnable relies on that.
        videoPlayback = new VideoPlaybackAndroid();
    }

    bool WeAreOnTheFirstStage()
    {
        return GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetStageInfo().name.Equals("Ch01_St01");
    }

    void OnDisable()
    {
        videoPlayback.UnsubscribeFromOnVideoFinish(PlaybackFinished);
        videoPlayback.StopPlayback();
    }

    void OnEnable()
    {
        if (WeAreOnTheFirstStage())
        {
            StartCoroutine(Pause());

            videoPlayback.SubscribeToOnVideoFinish(PlaybackFinished);

            VideoPlaybackAndroid playback = (VideoPlaybackAndroid)videoPlayback;

            playback.url = "ch01-lv01-intro.mp4";
            videoPlayback.StartPlayback();
        }
        else
        {
            // Deactivating runs OnDisable, which unsubscribes and stops the player even though it
            // was never started here.
            gameObject.SetActive(false);
        }
    }

    IEnumerator Pause()
    {
        yield return new WaitForSeconds(0.1f);
        pauseBtn.OnClick();
        pause.Excecute();
    }

    void PlaybackFinished()
    {
        // The 0.3-second InQuart fade runs while the pause calls below happen immediately; only
        // OnPlaybackEnd waits for the fade to finish.
        rawImage.DOColor(color, 0.3f).OnComplete(() =>
        {
            OnPlaybackEnd?.Invoke();
        }).SetEase(Ease.InQuart);

        pauseBtn.OnClick();
        pause.Excecute();
    }

    public void StopVideoOnWindowClose()
    {
        videoPlayback.StopPlayback();
    }
}
