/*
 * Configures an enemy from an `EnemiesInfo.EnemyInfo` record. `Init` stores the record, sets
 * health from it and loads its Spine skeleton. The skeleton path also gives the folder that
 * `EnemiesAnimationManager` uses for its override controller and audio. A null record is stored
 * but leaves the components unconfigured.
 */
using UnityEngine;

public class EnemiesManager : OEAManager<EnemiesInfo.EnemyInfo>
{ 
    public override void Build()
    {
        name = "Enemy";
    }

    public override void Init(EnemiesInfo.EnemyInfo info)
    {
        this.info = info;
        if(info != null)
        {
            GetComponent<Health>().Init(this.info.heatlh);

            SetSkeletonDataAsset();
        }
    }

    private void Start()
    {
    }

    public void SetSkeletonDataAsset()
    {
        // `info.skeletonDataAsset` is a path under a Resources folder.
        Spine.Unity.SkeletonDataAsset skeletonDataAsset = (Spine.Unity.SkeletonDataAsset)Resources.Load(info.skeletonDataAsset, typeof(Spine.Unity.SkeletonDataAsset));

        GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = skeletonDataAsset;
        // The asset must be assigned before `Initialize(true)` so the animation rebuilds from the
        // new skeleton.
        GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);

        // Keeps the path up to and including the last slash: "Enemies/Bat/Bat" gives
        // "Enemies/Bat/". A path with no slash gives an empty string.
        GetComponent<EnemiesAnimationManager>().animationsFolderName = info.skeletonDataAsset.Substring(0, info.skeletonDataAsset.LastIndexOf("/") + 1);
        // The folder name must be set before these two calls, which come after it.
        GetComponent<EnemiesAnimationManager>().SetAnimatorOverrideController();
        GetComponent<EnemiesAnimationManager>().SetAudio();
    }
}
