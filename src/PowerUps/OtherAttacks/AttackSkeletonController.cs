/*
 * Loops the Spine "bullet" animation while the attack flies, plays "impact" once on Impact, and
 * raises EndAttack when that impact animation completes.
 */
using UnityEngine;
using Spine;

public class AttackSkeletonController : AttackAnimationController
{
    AnimationState animationState; 
    bool isImpacting;
    public int upgradeLevel;

    private void Start()
    {
        animationState = GetComponent<Spine.Unity.SkeletonAnimation>().state;
    }

    void spineComplete (AnimationState state, int trackIndex, int loopCount)
    {
        // Complete also fires at the end of every bullet loop, so the flag limits EndAttack to the
        // impact, and clearing it keeps it to one call.
        if ( isImpacting && EndAttack!=null ){
            EndAttack.Invoke();
            isImpacting = false;
        }
    }

    public override void Init(bool front)
    {
        animationState = GetComponent<Spine.Unity.SkeletonAnimation>().state;
        // Removing before adding keeps repeated Init calls from subscribing twice.
        animationState.Complete -= spineComplete;
        animationState.Complete += spineComplete;
        animationState.SetAnimation(0, "bullet", true);
        isImpacting = false;
    }

    public override void Impact()
    {
        animationState.SetAnimation(0, "impact", false);
        isImpacting = true;
    }
}
