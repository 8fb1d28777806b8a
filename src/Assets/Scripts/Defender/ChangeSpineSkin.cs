/*
 * Switches the Spine skin on this object's SkeletonAnimator in one of three ways: by index (a
 * level), by skin name, or by mapping a value-to-full ratio onto thresholds in
 * percentageChangeSkin. Start looks up the animator and applies level 1. The level paths skip any
 * index at or past the skeleton's skin count. The name path applies any name it is given and
 * records it.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DFTGames.Localization;

public class ChangeSpineSkin : MonoBehaviour {

    private SkeletonAnimator skeletonAnimation;
    private string skinName = "";
    /// <summary>
    /// Index into the skeleton's skin list that was last applied by level; it starts at 1 to match
    /// Start.
    /// </summary>
    private int skinLevel = 1;
    public List<float> percentageChangeSkin;

    public string SkinName
    {
        get
        {
            return skinName;
        }

        set
        {
            ChangeSkin(value);
        }
    }

    public int SkinLevel
    {
        get
        {
            return skinLevel;
        }

        set
        {

            ChangeSkin(value);
        }
    }

    // Use this for initialization
    void Start () {
        skeletonAnimation = GetComponent<SkeletonAnimator>();
        ChangeSkin(1);
	}

    public void ChangeSkin(int level) {
        if(skeletonAnimation == null)
        {
            return;
        }
        if(skeletonAnimation.Skeleton == null || level >= skeletonAnimation.Skeleton.data.skins.Count)
        {
            return;
        }


        skinLevel = level;



        skeletonAnimation.skeleton.SetSkin(skeletonAnimation.skeleton.data.skins.Items[level]);

    }

    public void ChangeSkin(string name)
    {
        // Looks the animator up here too, so a name set before Start can still take effect.
        if (skeletonAnimation == null)
        {
            skeletonAnimation = GetComponent<SkeletonAnimator>();
            if(skeletonAnimation == null)
            {
                return;
            }
        }
        if (skeletonAnimation.Skeleton == null)
        {
            return;
        }

        skeletonAnimation.Skeleton.SetSkin(name);
        if(name != skinName)
        {
            skinName = name;
        }
    }

    public void ChangeSkinByPercentage(float full, float value)
    {
        if (percentageChangeSkin == null || percentageChangeSkin.Count == 0)
        {
            return;
        }

        // The ratio is clamped to the range 0 to 1 before it is compared with the thresholds.
        float percentage = value / full;
        if (percentage > 1)
        {
            percentage = 1;
        }
        else if (percentage < 0)
        {
            percentage = 0;
        }

        int i = 0;
        // Advances while the ratio is below the next threshold, so thresholds are read in
        // descending order. With [1, 0.5, 0.2] and a ratio of 0.3, i stops at 1 and level 2 is
        // chosen.
        for (; i < percentageChangeSkin.Count - 1 && percentage < percentageChangeSkin[i + 1]; i++) ;

        // Calls ChangeSkin only when the level would change and the skin exists.
        if (skinLevel != i + 1 && i + 1 < skeletonAnimation.skeleton.data.skins.Count)
        {
            ChangeSkin(i + 1);
        }
    }
}
