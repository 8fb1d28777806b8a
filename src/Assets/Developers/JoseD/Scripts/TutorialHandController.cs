/*
 * Drives an animated tutorial hand on stage index 1 only. While it plays, every GlobalClock on the
 * clock container is frozen, and after two seconds a looping tween moves the hand from a start
 * point to a free platform and back. Stop unfreezes time and hides the hand, and a later non-zero
 * wave restarts it from that wave's start point. On other stages it restores normal time and
 * disables itself after half a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so Instance is null until this object's Start has run.
    /// </summary>
    private static TutorialHandController instance;
    public static TutorialHandController Instance { get { return instance; } }

    public GameObject[] initial;
    public event Action OnHandFinish;
    
    public GameObject clockContainer;
    private SkeletonGraphic skeletonGraphic;
    private Sequence sequence;
    /// <summary>
    /// Seconds waited while not playing; Animate starts once this reaches 2.
    /// </summary>
    private float accum = 0f;
    private bool playing = false;
    /// <summary>
    /// True after Stop; NewWave uses it to restart the hand on the next non-zero wave.
    /// </summary>
    private bool stop = false;

    public bool canPlay = false;

    public SpawnDefender spawnDefender;

    private List<GlobalClock> _clocks;
    
    public StageManager stageManager;
    public PlatformController[] _platforms;

    private void Start()
    {
        instance = this;
        
        skeletonGraphic = GetComponent<SkeletonGraphic>();
        skeletonGraphic.color = new Color(1f, 1f, 1f, 0f);
        
        _clocks = clockContainer.GetComponents<GlobalClock>().ToList();
        
        // Other stages never subscribe to waves and do not show the hand.
        if (GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetStageInfo().index != 1)
        {
            foreach(GlobalClock t in _clocks)
                t.localTimeScale = 1f;

            StartCoroutine(WaitTime());
            return;
        }
        
        canPlay = true;

        if (canPlay)
        {
            GameController.Instance.onNewWave += NewWave;
            pos = initial[0].transform.position;
        
            foreach(GlobalClock t in _clocks)
                t.localTimeScale = 0f;
        }
    }
    
    private IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(.5f);
        
        foreach(GlobalClock t in _clocks)
            t.localTimeScale = 1f;
        
        gameObject.SetActive(false);
    }

    private int wave;

    /// <summary>
    /// The wave number indexes initial, so initial needs an entry for every wave that can restart
    /// the hand.
    /// </summary>
    private void NewWave(int wave)
    {
        this.wave = wave;
        print("WAVEE: " + wave);

        platform = wave;

        // Wave 0 keeps time frozen unless the tutorial was already stopped.
        if (wave == 0)
        {
            if (!stop)
            {
                foreach(GlobalClock t in _clocks)
                    t.localTimeScale = 0f;
            }

            return;
        }
        
        // Later waves act only after Stop; otherwise the running hand continues.
        if(!stop) return;
        
        gameObject.SetActive(true);
        
        stop = false;
        canPlay = true;
        pos = initial[wave].transform.position;
        playing = false;
        accum = 0f;
        // Kills the old loop so Update can build a fresh one from the new start point after
        // another two seconds.
        StopAllCoroutines();
        sequence.Kill();
    }

    private void Update()
    {
        if(!canPlay) return;

        if (!playing)
        {
            accum += Time.deltaTime;
            
            if (accum >= 2f)
            {
                Animate();
                playing = true;
            }
        }
    }

    private Vector3 pos;
    private int platform;       

    public void Animate()
    {
        // Picks the first platform with no defender; if every platform is occupied, a random one
        // is used (Range's upper bound is exclusive for ints).
        var platformAvailable = stageManager.platforms.Select(x => x.GetComponent<PlatformController>())
                                    .Where(x => x.defenderOnPlatform == false).FirstOrDefault();
        
        var platformPos = platformAvailable ? platformAvailable.transform.position
                : stageManager.platforms[UnityEngine.Random.Range(0, stageManager.platforms.Count)].transform.position;
        
        // Starts slightly right of and below the target so the first step reads as a press onto
        // it.
        transform.position = new Vector3(pos.x + .35f, pos.y - .35f, pos.z);
        skeletonGraphic.AnimationState.SetAnimation(0, "normal", false);
        var showTween = DOTween.ToAlpha(() => skeletonGraphic.color,
            x => skeletonGraphic.color = x, 1f, .15f);
        var pressTween = transform
            .DOMove(pos, .15f)
            .OnComplete(() => skeletonGraphic.AnimationState.SetAnimation(0, "press", false));
        var goTween = transform.DOMove(platformPos, 1.5f)
            .SetDelay(.25f)
            .OnComplete(() => skeletonGraphic.AnimationState.SetAnimation(0, "normal", false));
        var hideTween = DOTween.ToAlpha(() => skeletonGraphic.color,
            x => skeletonGraphic.color = x, 0f, .3f);
        var backGoTween = transform.DOMove(pos, 2f);

        // One cycle lasts about 3.9 s: a 0.15 s fade-in with press, a 0.25 s delay and a 1.5 s
        // move, then a 0.3 s fade-out while returning over 2 s; it repeats indefinitely.
        sequence = DOTween.Sequence()
            .Append(showTween)
            .Join(pressTween)
            .Append(goTween)
            .Append(hideTween)
            .Join(backGoTween)
            .SetLoops(-1);

        // Stop only sets a flag, so the loop ends at the end of the current cycle.
        sequence.OnStepComplete(() =>
        {
            if (stop)
            {
                Debug.Log("Kill tutorial sequence tween");
                sequence.Kill();
                sequence = null;
            }
        });
    }

    public void Stop()
    {
        // Listeners are notified on every stage, before the stage check.
        if(OnHandFinish != null) OnHandFinish();

        Debug.Log("Stop tutorial!");

        if (GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetStageInfo().index != 1) return;

        // Time is unfrozen only on the first Stop during wave 0, because NewWave freezes clocks
        // only on wave 0.
        if (!stop && wave == 0)
        {
            foreach (GlobalClock t in _clocks)
                t.localTimeScale = 1f;
        }
        
        canPlay = false;
        stop = true;
        gameObject.SetActive(false);
    }
}
