/*
 * Animates a Spine settings button that toggles between expanded and contracted. Each click plays
 * a transition followed by a looping rest animation and flips expanded. Hide plays outro and
 * resets expanded to false, so the next click expands again. Show plays intro and leaves expanded
 * as it was.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SettingsBtnController : MonoBehaviour
{
    private bool expanded = false;
    private Skeleton skeleton;
    private Spine.AnimationState animationState;

    public void Awake()
    {
        var skeletonGraphic = GetComponent<SkeletonGraphic>();
        skeleton = skeletonGraphic.Skeleton;
        animationState = skeletonGraphic.AnimationState;
        expanded = false;
    }

    public void Show()
    {
        animationState.SetAnimation(0, "intro", false);
    }

    public void Hide()
    {
        animationState.SetAnimation(0, "outro", false);
        expanded = false;
    }

    public void OnClick()
    {
        // Resetting the pose and clearing queued tracks makes the new transition start from the
        // setup pose rather than from a half-played one.
        skeleton.SetToSetupPose();
        animationState.ClearTracks();

        if (expanded)
        {
            animationState.SetAnimation(0, "contract", false);
            // The looping rest state is queued to follow contract on the same track.
            animationState.AddAnimation(0, "contracted", true, 0);
        }
        else
        {
            animationState.SetAnimation(0, "expand", false);
            animationState.AddAnimation(0, "expanded", true, 0);
        }

        expanded = !expanded;
    }
}
