/*
 * Slides an element horizontally. Initialize pushes it offset units along x, Show tweens x back to
 * the position captured in the constructor, and Hide tweens x offset further from wherever it
 * currently is.
 */
using UnityEngine;
using DG.Tweening;

public class UIRightElement : UIElement , IUIIntroOutroElement
{
    public UIRightElement(RectTransform transform, float offset) : base(transform) 
	{
		this.offset.x = offset;
		originalPosition = transform.position.x;
    }

	public override void Initialize()
	{
		rectTransform.position += offset;
	}

	public override void Show(float transitionDuration, Ease ease = Ease.Linear)
	{
		rectTransform.DOMoveX (originalPosition, transitionDuration).SetEase (ease);
	}

	public override void Hide(float transitionDuration, Ease ease = Ease.Linear)
	{
		// The target is relative to the current x, so Hide lands at the offset start only if Show
		// has already finished.
		rectTransform.DOMoveX (rectTransform.position.x + offset.x, transitionDuration).SetEase (ease);
	}
}
