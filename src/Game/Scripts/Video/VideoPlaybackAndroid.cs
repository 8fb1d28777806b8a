/*
 * StartPlayback creates a new GameObject with a VideoPlayer for url and plays it. Reaching the end
 * raises every callback registered through SubscribeToOnVideoFinish. StopPlayback stops and
 * destroys that object and does nothing if nothing is playing.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

//Reproduce un video (url) en un VideoPlayer propio y avisa al terminar
public class VideoPlaybackAndroid : IVideoPlayback
{
    public string url = "";

    private VideoPlayer videoPlayer;
    /// <summary>
    /// Starts with an empty handler, so the end of a video with no subscribers does not throw.
    /// </summary>
    private Action onVideoFinish = () => { };

    public void StartPlayback()
    {
        videoPlayer = new GameObject("VideoPlayback").AddComponent<VideoPlayer>();
        videoPlayer.url = url;
        // The lambda reads the onVideoFinish field when the video ends, so callbacks subscribed
        // after playback starts still fire.
        videoPlayer.loopPointReached += (source) => onVideoFinish();
        videoPlayer.Play();
    }

    public void StopPlayback()
    {
        if (videoPlayer == null)
            return;

        videoPlayer.Stop();
        UnityEngine.Object.Destroy(videoPlayer.gameObject);
        videoPlayer = null;
    }

    public void SubscribeToOnVideoFinish(Action callback)
    {
        onVideoFinish += callback;
    }

    public void UnsubscribeFromOnVideoFinish(Action callback)
    {
        onVideoFinish -= callback;
    }
}
