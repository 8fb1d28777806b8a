/*
 * Pulses the object's scale forever: it grows to 1.1 over 0.5 s, shrinks back to 1 over 0.5 s,
 * then calls Scale again from the second tween's completion. OnDisable kills the tweens targeting
 * the transform, which breaks the chain, and OnEnable starts it again.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {

	void OnEnable () {
		Scale();
    }

    void OnDisable()
    {
        DOTween.Kill(transform);
    }

    private void Scale()
    {
        transform.DOScale(1.1f, 0.5f)
            .SetEase(Ease.InOutCubic)
            .OnComplete(() =>
            {
                transform.DOScale(1f, 0.5f)
                    .SetEase(Ease.InOutCubic)
                    .OnComplete(Scale);
            });
    }

}
