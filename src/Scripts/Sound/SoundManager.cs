/*
 * Plays background music and sound effects from AudioSources that it adds to its own GameObject.
 * Music uses two looping sources: CrossfadeBGM fades the new track in on one while the old track
 * fades out on the other, then swaps them, so index 0 holds the current track. Effects draw from a
 * pool of efxTrackAmount sources, and LocateAvailableAudioSource adds another source when every
 * pooled one is busy. RandomizeSfx also blocks its own later calls until the clip it started has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource audioSource;
    public AudioClip progressMapClip;
    public AudioClip halloweeenClip;
    public int efxTrackAmount = 15;
    public float lowPitchRange = .9f;
    public float highPitchRange = 1.1f;
    public float sfxVolume = .7f;

    private bool _nextSound = true;

    //Pooling variables
    private List<AudioSource> sfxSources;
    private AudioSource[] musicSources;
    private AudioSource fxSource;

    /// <summary>
    /// Both pools are built here, so efxTrackAmount must be set before Awake runs.
    /// </summary>
    void Awake() {
        SetupMusicSources();
        SetupSFXSources();
    }
  
    private void SetupMusicSources() {
        musicSources = new AudioSource[2];
        for (int i = 0; i < musicSources.Length; i++) {
            musicSources[i] = gameObject.AddComponent<AudioSource>();
            musicSources[i].loop = true;
        }
    }

    private void SetupSFXSources() {
        sfxSources = new List<AudioSource>();
        for (int i = 0; i < efxTrackAmount; i++) {
            sfxSources.Add(gameObject.AddComponent<AudioSource>());
            sfxSources[i].loop = false;
            sfxSources[i].volume = sfxVolume;
        }
    }

    /// <summary>
    /// Plays on index 0 directly, with no fade, and keeps that source's loop setting.
    /// </summary>
    public void PlayBGM(AudioClip BGM) {
        musicSources[0].clip = BGM;
        musicSources[0].Play();
    }

    public void CrossfadeRandomBGM(params AudioClip[] clips) {
        // The integer Random.Range excludes its upper bound, so n is always a valid index.
        var n = Random.Range(0, clips.Length);
        CrossfadeBGM(clips[n], true);
    }

    public void CrossfadeRandomBGMNoLoop(params AudioClip[] clips)
    {
        var n = Random.Range(0, clips.Length);
        CrossfadeBGM(clips[n], false);
    }

    public void CrossfadeBGM(AudioClip newBGM, bool loop = true){

        // When no clip has been loaded yet there is nothing to fade from, so the clip starts at
        // once with the requested loop setting.
        if (musicSources[0].clip == null) {
            musicSources[0].loop = loop;
            PlayBGM(newBGM);
            return;
        }
        else if (musicSources[0].clip == newBGM) {
            return;
        }

        musicSources[1].clip = newBGM;
        musicSources[1].volume = 0;
        musicSources[1].loop = loop;
        musicSources[1].Play();
        // Fades to full volume over half a second, not to sfxVolume.
        musicSources[1].DOFade(1, 0.5f);
        musicSources[0].DOFade(0, 0.5f)
                       .OnComplete(StopMusicTrackAfterCrossfade);
        // The swap puts the incoming source at index 0, so the next crossfade fades out the track
        // playing now.
        ReverseMusicSources();
    }

    void StopMusicTrackAfterCrossfade() {
        // Called when the outgoing fade completes, by which point the swap has moved the faded-out
        // source to index 1.
        musicSources[1].Stop();
    }

    private void ReverseMusicSources() {
        var tempSource = musicSources[1];
        musicSources[1] = musicSources[0];
        musicSources[0] = tempSource;
    }

    AudioSource LocateAvailableAudioSource() {
        int i = 0;
        fxSource = sfxSources[i];
        // Scans from index 0 for the first source that is not playing. A null entry leaves the
        // previous, busy source in fxSource, so the scan moves past it.
        while (fxSource.isPlaying && i < sfxSources.Count) {
            i++;
            if(i < sfxSources.Count && sfxSources[i] != null){
                fxSource = sfxSources[i];
            }
        }

        if (i < sfxSources.Count) {
            return fxSource;
        }
        else {
            // With all 15 default sources busy, i reaches 15 and a 16th source is created and kept
            // in the pool.
            fxSource = gameObject.AddComponent<AudioSource>();
            fxSource.volume = sfxVolume;
            sfxSources.Add(fxSource);
            return fxSource;
        }
    }

    public void PlayRandomSingle(params AudioClip[] clips) {
        var n = Random.Range(0, clips.Length);
        PlaySingle(clips[n]);
    }
    
    public void PlaySingle(AudioClip clip) {
        var source = LocateAvailableAudioSource();
        // Resets pitch because a pooled source may still carry a random pitch set by RandomizeSfx.
        source.pitch = 1f;
        source.PlayOneShot(clip);
    }

    public void RandomizeSfx(AudioClip clip) {
        // Calls made while the gate is closed are dropped, not queued; PlaySingle is not gated.
        if (!_nextSound) return;//Check this in case no more pooling elements
        var source = LocateAvailableAudioSource();

        // The float Random.Range can return either bound, so pitch lies between 0.9 and 1.1 by
        // default.
        var randomPitch = Random.Range(lowPitchRange, highPitchRange);
        source.pitch = randomPitch;

        // Closes the gate for the clip's full length at normal pitch, whatever random pitch was
        // chosen.
        StartCoroutine(WaitNextSound(clip.length));
        source.PlayOneShot(clip);
    }

    IEnumerator WaitNextSound(float time)
    {
        _nextSound = false;
        yield return new WaitForSeconds(time);
        _nextSound = true;
    }
}
