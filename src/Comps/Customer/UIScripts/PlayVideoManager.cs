/*
 * Tracks for the whole session whether the intro video may still be shown: availability is read
 * from Backend once in Awake, and PlayVideo, which plays nothing itself, marks it played and
 * reports it unavailable to Backend.
 */
using UnityEngine;

public class PlayVideoManager : MonoBehaviour
{
    private static PlayVideoManager instance;
    public static PlayVideoManager Instance { get { return instance; } }
    bool _played;
    bool _initialVideoAvalible;
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);

        _initialVideoAvalible = Backend.Instance.IsInitialVideoAvailable();
    }

    public bool CanPlayVideo()
    {
        return _initialVideoAvalible && !_played;
    }

    public void PlayVideo()
    {
        _played = true;
        Backend.Instance.SetInitialVideoAvailable(false);
    }
}
