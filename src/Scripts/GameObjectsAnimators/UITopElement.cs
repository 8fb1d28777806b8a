/*
 * Vertical version of the sliding element. With a starting y of 400 and an offset of 200,
 * Initialize moves it to 600, Show tweens it back to 400, and Hide tweens it to its current y plus
 * 200.
 */
using UnityEngine;
using DG.Tweening;

public class UITopElement : UIElement , IUIIntroOutroElement
{
	public UITopElement(RectTransform transform, float offset) : base(transform) 
	{
		this.offset.y = offset;
		originalPosition = transform.position.y;
    }

	public override void Initialize()
	{
		rectTransform.position += offset;
	}

	public override void Show(float transitionDuration, Ease ease = Ease.Linear)
	{
		rectTransform.DOMoveY (originalPosition, transitionDuration).SetEase (ease);
	}

	public override void Hide(float transitionDuration, Ease ease = Ease.Linear)
	{
		rectTransform.DOMoveY (rectTransform.position.y + offset.y, transitionDuration).SetEase (ease);
	}
}
