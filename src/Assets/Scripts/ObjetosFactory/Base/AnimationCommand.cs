/*
 * Plays a list of Spine animations in order on one track. The first entry replaces whatever runs
 * on that track now, and each later entry is queued behind it with its own loop flag and delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationCommand : Command 
{
    public Spine.Unity.SkeletonAnimation skeletonAnimation;

    [SerializeField]
    private List<AnimationInfo> animationQueue = new List<AnimationInfo>();
    public List<AnimationInfo> AnimationQueue { get { return animationQueue; } }
    public int trackIndex;
	
	public override void Excecute()
    {
        int i = 0, size = animationQueue.Count;
        for (; i < size; ++i)
        {
			AnimationInfo slot = animationQueue[i];
            if (i == 0) 
            {
                skeletonAnimation.state.SetAnimation(trackIndex, slot.name, slot.loop);
            }
            else 
            {
                skeletonAnimation.state.AddAnimation(trackIndex, slot.name, slot.loop, slot.delay);
            }
        }
    }
}
