/*
 * Stores sound and music mute flags in PlayerPrefs as integer 1 or 0 under fixed keys, and raises
 * soundMuted or musicMuted with the new value after each write. The IsSoundMuted and IsMusicMuted
 * readers compare the stored integer with 1, so a key never written, which GetInt reads as 0,
 * means not muted. OnDestroy forces PlayerPrefs.Save. PlayerPrefsConstants supplies the keys and
 * the integer true and false values as typed static instances.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings>
{
    /// <summary>
    /// The handler receives the new muted state.
    /// </summary>
    public delegate void AudioSettingEvent(bool isMuted);

    public event AudioSettingEvent musicMuted;
    public event AudioSettingEvent soundMuted;

    public void MuteSound(bool muteTheSound)
    {
        if (muteTheSound == true)
        {
            PlayerPrefs.SetInt(PlayerPrefsConstants<string>.SoundMuted.GetValue(), PlayerPrefsConstants<int>.TRUE.GetValue());

        }
        else
        {
            PlayerPrefs.SetInt(PlayerPrefsConstants<string>.SoundMuted.GetValue(), PlayerPrefsConstants<int>.FALSE.GetValue());

        }

        UpdateSoundSetting(muteTheSound);
    }

    private void UpdateSoundSetting(bool isSoundMuted)
    {
        // With no subscribers the event is null, and invoking it would throw.
        if (soundMuted != null)
        {
            soundMuted(isSoundMuted);
        }
    }

    public bool IsSoundMuted()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsConstants<string>.SoundMuted.GetValue()) == PlayerPrefsConstants<int>.TRUE.GetValue())
        {
            return true;
        }

        return false;
    }

    public void MuteMusic(bool muteTheMusic)
    {
        if (muteTheMusic == true)
        {
            PlayerPrefs.SetInt(PlayerPrefsConstants<string>.MusicMuted.GetValue(), PlayerPrefsConstants<int>.TRUE.GetValue());
        }
        else
        {
            PlayerPrefs.SetInt(PlayerPrefsConstants<string>.MusicMuted.GetValue(), PlayerPrefsConstants<int>.FALSE.GetValue());
        }

        UpdateMusicSettings(muteTheMusic);
    }

    private void UpdateMusicSettings(bool isMusicMuted)
    {
        if (musicMuted != null)
        {
            musicMuted(isMusicMuted);
        }
    }

    public bool IsMusicMuted()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsConstants<string>.MusicMuted.GetValue()) == PlayerPrefsConstants<int>.TRUE.GetValue())
        {
            return true;
        }

        return false;
    }

    protected void OnDestroy()
    {
        PlayerPrefs.Save();
    }
}

/// <summary>
/// Each closed type, such as PlayerPrefsConstants&lt;int&gt; or PlayerPrefsConstants&lt;string&gt;,
/// gets its own copy of all four statics, so callers go through the closed type matching the
/// value's type. The private constructor limits instances to these fields.
/// </summary>
public sealed class PlayerPrefsConstants<T>
{
    public static readonly PlayerPrefsConstants<int> TRUE = new PlayerPrefsConstants<int>(1);
    public static readonly PlayerPrefsConstants<int> FALSE = new PlayerPrefsConstants<int>(0);
    public static readonly PlayerPrefsConstants<string> SoundMuted = new PlayerPrefsConstants<string>("Sound Muted");
    public static readonly PlayerPrefsConstants<string> MusicMuted = new PlayerPrefsConstants<string>("Music Muted");

    private readonly T value;

    private PlayerPrefsConstants(T value)
    {
        this.value = value;
    }

    public T GetValue()
    {
        return this.value;
    }
}
