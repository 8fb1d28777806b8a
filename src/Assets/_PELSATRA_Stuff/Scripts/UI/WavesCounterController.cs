/*
 * Shows the current and total wave counts in a Spine-animated HUD counter. The total is read from
 * GameController when its initialization finishes and again in Show. Wave-change events,
 * subscribed while the object is enabled, update the current number and play "newWave" before
 * looping "default". If a wave change arrives before Show has ever run, Show is called first so
 * that the animation state exists.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class WavesCounterController : UIGameplayCounter
{
    public GameController gameController;

    public Text currentWaveLabel;
    public Text totalWavesLabel;

    private int totalWaves;
    private Spine.AnimationState animationState;
    
    void Awake()
    {
        gameController.onInitializationFinish += Initialize;   
    }

    public void Show()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        SkeletonGraphic graphic = GetComponent<SkeletonGraphic>();
        animationState = graphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
        animationState.AddAnimation(0, "default", true, 0);
        Initialize(null);
    }

    public void Hide()
    {
        animationState.SetAnimation(0, "outro", false);
        transform.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetDelay(0.2f);
    }

    /// <summary>
    /// The stage info argument isn't read, which is why Show can pass null.
    /// </summary>
    private void Initialize(StageInfos.StageInfo stageInfo)
    {
        currentWaveLabel.text = "1";
        totalWaves = gameController.GetTotalNumberOfWaves();
        totalWavesLabel.text = totalWaves.ToString();
    }

    void OnEnable()
    {
        gameController.SubscribeToWaveChanges(OnWaveChange);
    }

    void OnDisable()
    {
        gameController.UnsubscribeFromWaveChanges(OnWaveChange);
    }

    /// <summary>
    /// The incoming index is zero-based. Example with 5 total waves: 0 shows "1", 4 shows "5", and
    /// 5 would be 6, so it is clamped to "5".
    /// </summary>
    public void OnWaveChange(int wave)
    {
        wave++;

        if (wave > totalWaves)
        {
            wave = totalWaves;
        }

        currentWaveLabel.text = wave.ToString();

        if (animationState == null)
        {
            Show();
        }
        
        animationState.SetAnimation(0, "newWave", false);
        animationState.AddAnimation(0, "default", true, 0);
    }
}
