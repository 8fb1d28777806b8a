using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RawImage), typeof(AudioSource))]
public class MovieController : MonoBehaviour
{
    public ShopWindowController context;
    public PlayerState playerState;
    public UnityEvent OnPlaybackEnd;
    IVideoPlayback videoPlayback;

    void Awake()
    {        
        SetupUnityEditor();
        SetupAndroid();
    }

    void SetupUnityEditor()
    {
    }

    void SetupAndroid()
    {
        #if (UNITY_ANDROID && !UNITY_EDITOR)
        videoPlayback = new VideoPlaybackAndroid();
        #endif
    }

    private void OnDisable()
    {
        videoPlayback.UnsubscribeFromOnVideoFinish(PlaybackFinished);
        videoPlayback.StopPlayback();
    }

    private void OnEnable()
    {
        GameObject GlobalManager = GameObject.FindWithTag("GlobalManager");
        playerState = GlobalManager.GetComponent<PlayerState>();

        videoPlayback.SubscribeToOnVideoFinish(PlaybackFinished);
        videoPlayback.StartPlayback();
    }

    void PlaybackFinished()
    {
        playerState.BuyOneOfThis(context.shopType);
        
        if(OnPlaybackEnd!=null)
            OnPlaybackEnd.Invoke();
    }

    public void StopVideoOnWindowClose()
    {
        videoPlayback.StopPlayback();
    }
}
