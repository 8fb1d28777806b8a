/*
 * The contract for UI elements that animate in and out with a given duration and DOTween ease.
 */
using DG.Tweening;

public interface IUIIntroOutroElement
{
    void Initialize();
    void Show(float transitionDuration, Ease ease);
    void Hide(float transitionDuration, Ease ease);
}
