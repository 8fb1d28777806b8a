/*
 * Plays a short Spine hit effect chosen by attack name. Init swaps the skeleton data, rebuilds the
 * skeleton, subscribes to Complete and queues intro then outro. A Complete event that arrives
 * while outro is current returns the object to the EntityFactory pool under "HitFx". OnDisable
 * drops the subscription, so a reused object is subscribed once per Init.
 */
using Spine;
using UnityEngine;

public class HitSpineFxController : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation skeleton;
    public Spine.Unity.SkeletonDataAsset jugglerSkeletonData;
    public Spine.Unity.SkeletonDataAsset mimeSkeletonData;
    public Spine.Unity.SkeletonDataAsset oldStrongmanSkeletonData;
    public Spine.Unity.SkeletonDataAsset magicianSkeletonData;

    public void OnDisable()
    {
        if (skeleton.state != null)
            skeleton.state.Complete -= AnimationSpineComplete;
    }

    public void Init(string name)
    {
        // Only these four names have art; any other name clears the data asset and returns before
        // the skeleton is built.
        bool validName = true;
        switch (name){
            case "Freeze":
                skeleton.skeletonDataAsset = mimeSkeletonData;
                break;
            case "TheJuggler":
                skeleton.skeletonDataAsset = jugglerSkeletonData;
                break;
            case "TheOldStrongman":
                skeleton.skeletonDataAsset = oldStrongmanSkeletonData;
                break;
            case "Magic":
                skeleton.skeletonDataAsset = magicianSkeletonData;
                break;
            default:
                skeleton.skeletonDataAsset = null;
                validName = false;
                break;
        }

        if (!validName)
            return;

        skeleton.Initialize(true);

        if (skeleton.state != null)
            skeleton.state.Complete += AnimationSpineComplete;

        skeleton.state.SetAnimation(0, "intro", false);
        // Outro is queued after intro on track 0 with a 0.5 second delay.
        skeleton.state.AddAnimation(0, "outro", false, 0.5f);
    }

    void AnimationSpineComplete(AnimationState state, int trackIndex, int loopCount){
        // Complete can fire while intro is still current, so the object goes back only once outro
        // is playing.
        if (skeleton.state.GetCurrent(0).animation.name == "outro")
        {
            EntityFactory.sharedEntityFactory().returnObject(gameObject, "HitFx");
        }
    }
}
