/*
 * Plays a Spine button animation on a SkeletonGraphic: "intro" on Start, then each click
 * alternates between "tap" and a replayed "intro".
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class PauseBtnController : MonoBehaviour
{

    bool paused = true;

    private Spine.AnimationState animationState = null;
   
    void Start()
    {
        SkeletonGraphic graphic = GetComponent<SkeletonGraphic>();
        animationState = graphic.AnimationState;
        animationState.SetAnimation(0, "intro", false);
        paused = false;
    }

    /// <summary>
    /// Because Start leaves paused false, the first click plays "tap" and sets paused to true, and
    /// the next click replays "intro" and clears it.
    /// </summary>
    public void OnClick()
    {
        
        if (paused)
        {
            SkeletonGraphic graphic = GetComponent<SkeletonGraphic>();
            animationState = graphic.AnimationState;
            print(graphic.AnimationState);
            animationState.SetAnimation(0, "intro", false);
            paused = false;

        }
        else
        {
            animationState.SetAnimation(0, "tap", false);
            paused = !paused;
        }
    }

}
