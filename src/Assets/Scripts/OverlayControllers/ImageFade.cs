/*
 * Fades an attached UI Image with DOTween; Awake starts a fade-out so the image begins hidden, and
 * FadeOut disables it once the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ImageFade : MonoBehaviour
{
  public float outValue = 0.0f;
  public float inValue = 1.0f;
  public float time = 0.25f;

  private Image image = null;
  void Awake()
  {
    image = GetComponent<Image>();

    FadeOut();
  }

  public void FadeIn() {
    image.enabled = true;
    image.DOFade(inValue, time);
  }
  public void FadeOut() {
    image.DOFade(outValue, time)
         .OnComplete(() => {
           image.enabled = false;
         });
  }
}
