/*
 * Fades the attached AudioSource with DOTween, up from startingVolume to finalVolume when enabled,
 * and back down when disabled or when the Preloader raises OnPreloaderLaunch.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGMFadeInFadeOut : MonoBehaviour
{
    public AudioSource audioSource;
    public float startingVolume;
    public float finalVolume = 1f;
    public float fadeEffectDuration = 3f;

    // Use this for initialization
    void OnEnable()
    {
        GameObject.FindWithTag("Preloader").GetComponent<Preloader>().OnPreloaderLaunch += FadeOut;
        FadeIn();
    }

    private void OnDisable()
    {
        // The Preloader may already be gone during teardown, hence the null check here but not in
        // OnEnable.
        GameObject preLoaderObj = GameObject.FindWithTag("Preloader");
        if (preLoaderObj != null)
        {
            preLoaderObj.GetComponent<Preloader>().OnPreloaderLaunch -= FadeOut;
        }
        FadeOut();
    }

    private void FadeIn()
    {
        // Volume is set first so each fade starts from a known level.
        audioSource.volume = startingVolume;
        audioSource.DOFade(finalVolume, fadeEffectDuration);
    }

    private void FadeOut()
    {
        audioSource.volume = finalVolume;
        audioSource.DOFade(startingVolume, fadeEffectDuration);
    }
}
