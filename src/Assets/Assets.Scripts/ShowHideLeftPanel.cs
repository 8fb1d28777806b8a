/*
 * Slides a UI panel horizontally with DOTween, between anchored x 0 (shown) and minus its own
 * width (hidden).
 */
using UnityEngine;
using DG.Tweening;

public class ShowHideLeftPanel : MonoBehaviour
{
	public float time = 0.25f;

	RectTransform rectTransform;

	void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		// The panel starts hidden, animating off-screen over `time`.
		Hide();
	}

	public void Show()
	{
		rectTransform.DOAnchorPosX(0, time);
	}

	public void Hide()
	{
		rectTransform.DOAnchorPosX(-rectTransform.sizeDelta.x, time);
	}
}
