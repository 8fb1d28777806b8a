/*
 * Shared base for the HUD counters: Start caches the label container's RectTransform, resets its
 * scale and records color data from the first text. It also subscribes to the SkeletonGraphic's
 * Spine events, so the animation's "TxtIn" and "TxtOut" events scale the label in and out.
 * Subclasses that override Start must call base.Start for this wiring to happen.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIGameplayCounter : MonoBehaviour
{
    public float textAnimDuration = 0.5f;

    public GameObject labelContainer;
    public List<Text> texts;

    protected RectTransform labelRectTransform;

    private float finalAlpha = 0;
    private float initialAlpha = 0;
    private Color auxColor;

    protected virtual void Start()
    {
        labelRectTransform = labelContainer.GetComponent<RectTransform>();

        SetupSizeParameters();

        SetupColorParameters();

        GetComponent<SkeletonGraphic>().AnimationState.Event += Event;
    }

    void SetupSizeParameters()
    {
        labelRectTransform.localScale = new Vector2(1f, 1f);
    }

    /// <summary>
    /// texts must hold at least one entry, because index 0 is read unguarded.
    /// </summary>
    void SetupColorParameters()
    {
        finalAlpha = texts[0].color.a;
        auxColor = texts[0].color;
        auxColor.a = 0;
    }

    /// <summary>
    /// "TxtIn" grows the label to full size over textAnimDuration (0.5 s by default) with InBack
    /// easing, "TxtOut" shrinks it to zero in 0.2 s, and any other event name is ignored.
    /// </summary>
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "TxtIn")
        {
            labelRectTransform.DOScale(new Vector2(1f, 1f), textAnimDuration).SetEase(Ease.InBack);
        }
        else if (e.Data.Name == "TxtOut")
        {
            labelRectTransform.DOScale(new Vector2(0, 0), 0.2f).SetEase(Ease.OutBack);
        }
    }

}
