/*
 * Animates a platform in, out and on hover with DOTween scale and color tweens, all relative to
 * the scale captured in Awake. It also tracks whether a defender sits on the platform and whether
 * the platform is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class PlatformController : MonoBehaviour
{
    private Vector3 originalScale;
    public Color highlitghtedColor = new Color(255 / 255f, 245 / 255f, 216 / 255f);
    public bool platformEnable;
    public bool defenderOnPlatform;

    private void Awake()
    {
        originalScale = transform.localScale;
        platformEnable = true;
    }

    public void GoIn(float delay = 0)
    {
        if (Application.isPlaying)
        {
            // Snapping to zero first makes the tween grow from nothing; outside play mode the
            // scale is left unchanged.
            transform.localScale = Vector3.zero;
            transform.DOScale(originalScale, 0.4f).SetDelay(delay).SetEase(Ease.OutBack);
        }

        defenderOnPlatform = false;
    }

    public void GoOut(float delay = 0)
    {
        transform.DOScale(Vector3.zero, 0.3f).SetDelay(delay).SetEase(Ease.InBack);
        defenderOnPlatform = true;
    }

    public void OnHighlightIn()
    {
        // Hover enlarges the platform by ten percent, and OnHighlightOut returns it to the
        // captured scale and to white.
        transform.DOScale(originalScale * 1.1f, 0.1f).SetEase(Ease.OutBack);
        GetComponent<SpriteRenderer>().DOColor(highlitghtedColor, 0.1f);
    }

    public void OnHighlightOut()
    {
        transform.DOScale(originalScale, 0.1f).SetEase(Ease.InBack);
        GetComponent<SpriteRenderer>().DOColor(Color.white, 0.1f);
    }
    
    public void SetPlatformEnable(bool enable)
    {
        Debug.LogError("Plataforma: " + name + " - Habilitada: " + enable);
        platformEnable = enable;
    }
}
