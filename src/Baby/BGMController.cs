/*
 * On scene start, hands every clip in backgroundMusic to SoundManager to crossfade to a random
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGMController : MonoBehaviour {

    public List<AudioClip> backgroundMusic;

    // Use this for initialization
    void Start () {
        SoundManager.Instance.CrossfadeRandomBGM(backgroundMusic.ToArray());
	}
}
