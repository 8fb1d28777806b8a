/*
 * Pops the button in and out with DOTween: Show grows it from zero scale to full in 0.25 s with an
 * overshoot ease, and Hide shrinks it back.
 */
using DG.Tweening;
using UnityEngine;

public class AchievementsBtnController : MonoBehaviour
{
    private void Awake()
    {

    }

    public void Show()
    {
        transform.localScale = new Vector3(0f, 0f, 0f);

        transform.DOScale(new Vector3(1f, 1f, 1f), .25f)
            .SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        transform.DOScale(new Vector3(0f, 0f, 0f), .25f)
            .SetEase(Ease.InBack);
    }
}
