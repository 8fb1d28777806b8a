/*
 * Plays a one-shot Spine banner. Start hides the object, and GoIntro queues intro, a looping idle
 * and an outro that begins endTime seconds after the loop starts. The Complete handler also fires
 * on every loop pass, so it waits until outro is the current clip, then unsubscribes and hides the
 * object again.
 */
using Chronos;
using Spine.Unity;
using UnityEngine;

public class WaveIndicator : MonoBehaviour {

    public float endTime = 4f;
    
    private Timeline time;

    void Start () {
        gameObject.SetActive(false);
        time = GetComponent<Timeline>();
    }
	
    public void GoIntro()
    {
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "intro", false);
        GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "loop", true, 0);
        GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "outro", false, endTime);

        GetComponent<SkeletonGraphic>().AnimationState.Complete += OnCompleteAnimation;
    }

    public void OnCompleteAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        
        if (state.GetCurrent(0).Animation.Name == "outro")
        {
            GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnCompleteAnimation;

            gameObject.SetActive(false);
        }
    }

}
