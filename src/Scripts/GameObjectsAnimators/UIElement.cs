/*
 * Abstract base for UI elements that slide in and out. It holds the RectTransform, an offset that
 * starts at zero and that subclasses fill on one axis, and the resting coordinate that Show
 * returns to.
 */
using UnityEngine;
using DG.Tweening;

public abstract class UIElement
{
	// --- PROTECTED PROPERTIES ---
	protected Vector3 offset;
	protected RectTransform rectTransform;
	protected float originalPosition;

	public UIElement(RectTransform transform)
	{
		offset = Vector3.zero;
		rectTransform = transform;
	}

	public abstract void Initialize();
	public abstract void Show(float transitionDuration, Ease ease);
	public abstract void Hide(float transitionDuration, Ease ease);
}
