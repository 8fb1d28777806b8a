/*
 * Switches a Spine SkeletonAnimation to a named animation with the chosen looping.
 */
using UnityEngine;
using Spine.Unity;

public class SetAnimation : Command
{
    public SkeletonAnimation skeletonAnimation;

    public int animationIndex;
    public string animationName;
    public bool loop;
	
	#region Command implementation

	public override void Excecute ()
	{
        // loop is set first because assigning AnimationName starts the animation with the current
        // loop value.
        skeletonAnimation.loop = loop;
		skeletonAnimation.AnimationName = animationName;
	}
	#endregion
}
