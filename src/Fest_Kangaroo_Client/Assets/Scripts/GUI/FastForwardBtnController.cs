/*
 * Toggles game speed by setting localTimeScale on every Chronos GlobalClock on clockContainer.
 * Normal speed sets all clocks to 1. Fast speed sets the "Enemies" clock to 1.2 and all other
 * clocks to 2. Show and Start reset the button to normal and play the Spine intro, with "default"
 * queued 5 s later. When the tutorial hand finishes, the clocks are reapplied once for the current
 * mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Chronos;
using Spine;
using Spine.Unity;


public class FastForwardBtnController : MonoBehaviour
{
    Spine.AnimationState animationState;
    public GameObject clockContainer;
    /// <summary>
    /// This flag is static, so it is shared by every instance. Start and Show reset it to false
    /// without touching the clocks.
    /// </summary>
    public static bool fast;
    public TutorialHandController handController;
    List<GlobalClock> clocks;

    /// <summary>
    /// Holds the scale last written to a clock. In fast mode it ends as the last clock's value, for
    /// example 1.2 if the Enemies clock comes last, and GetLasTimeScale returns that value.
    /// </summary>
    float _lastTimeScale;

    // Use this for initialization
    void Start()
    {
        _lastTimeScale = 1f;

        SkeletonGraphic skeletonGraphic = GetComponent<SkeletonGraphic>();
        clocks = clockContainer.GetComponents<GlobalClock>().ToList();
        animationState = skeletonGraphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
        animationState.AddAnimation(0, "default", false, 5f);
        fast = false;
        handController.OnHandFinish += HandController_OnHandFinish;
    }

    private void HandController_OnHandFinish()
    {
        // The handler unsubscribes itself, so it runs only for the first hand finish after Start.
        handController.OnHandFinish -= HandController_OnHandFinish;

        if (!fast)
        {   
            foreach (GlobalClock clock in clocks)
            {
                _lastTimeScale = 1f;
                clock.localTimeScale = _lastTimeScale;
            }
        }
        else
        {           
            foreach (GlobalClock clock in clocks)
            {
                if (clock.key != "Enemies")
                    _lastTimeScale = 2f;
                else _lastTimeScale = 1.2f;
                clock.localTimeScale = _lastTimeScale;
            }
        }
    }

    public void Show()
    {
        SkeletonGraphic skeletonGraphic = GetComponent<SkeletonGraphic>();
        clocks = clockContainer.GetComponents<GlobalClock>().ToList();
        animationState = skeletonGraphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
        animationState.AddAnimation(0, "default", false, 5f);
        fast = false;
    }

    public void Hide()
    {
        animationState.SetAnimation(0, "outro", false);
    }

    public void OnClick()
    {
        // Clicks are ignored while the tutorial hand can play on the stage whose index is 1.
        if (handController.canPlay && 
            GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetStageInfo().index == 1)
            return;

        if (fast)
        {
            if (animationState != null)
            {
                
                animationState.SetAnimation(0, "fastToDefault", false);
            }
            foreach (GlobalClock clock in clocks)
            {
                _lastTimeScale = 1f;
                clock.localTimeScale = _lastTimeScale;
            }
        }
        else
        {
            print(name+" : "+ animationState);
            if (animationState != null)
            {
                animationState.SetAnimation(0, "defaultToFast", false);
            }
            foreach (GlobalClock clock in clocks)
            {
                if (clock.key != "Enemies")
                    _lastTimeScale = 2f;
                else _lastTimeScale = 1.2f;
                clock.localTimeScale = _lastTimeScale;
            }
        }

        // The flag flips only after the clocks are set, so inside this method fast still describes
        // the mode being left.
        fast = !fast;
    }

    public float GetLasTimeScale()
    {
        return _lastTimeScale;
    }
}
