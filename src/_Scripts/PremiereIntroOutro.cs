/*
 * Animates a curtain image and this object's vertical scale with DOTween. On enable, it subscribes
 * to the `Preloader` launch event and opens the curtain. Opening fills the image to
 * `finalFillAmount`, then, after `fillingTime`, squashes this object to zero height. Closing, on
 * that event or on disable, restores full height quickly and refills the image to
 * `startingFillAmount`.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class PremiereIntroOutro : MonoBehaviour
{
    public Image curtain;
    public float startingFillAmount = 1;

    public float finalFillAmount;

    public float fillingTime = 0.4f;

    private void OnEnable()
    {
        // Needs an object tagged "Preloader" with a `Preloader` component when enabled.
        GameObject.FindWithTag("Preloader").GetComponent<Preloader>().OnPreloaderLaunch += CloseCurtain;
        LiftCurtain();
    }

    public void LiftCurtain()
    {
        curtain.DOFillAmount(finalFillAmount, fillingTime);
        // Started by name, so the coroutine runs only while this component stays active.
        StartCoroutine("LiftObject");
    }

    IEnumerator LiftObject()
    {
        yield return new WaitForSeconds(fillingTime);
        transform.DOScaleY(0, fillingTime);
    }

    private void OnDisable()
    {
        GameObject preloader = GameObject.FindWithTag("Preloader");

        // Checked for null because the preloader may already be destroyed during teardown.
        if(preloader != null)
            preloader.GetComponent<Preloader>().OnPreloaderLaunch -= CloseCurtain;
        
        CloseCurtain();
    }

    public void CloseCurtain()
    {
        // Scale returns in a tenth of the fill time, for example 0.04 s against 0.4 s, so the
        // object is full height while the image refills.
        transform.DOScaleY(1, fillingTime * 0.1f);
        curtain.DOFillAmount(startingFillAmount, fillingTime);
    }

    IEnumerator CloseObject()
    {
        yield return new WaitForSeconds(fillingTime * 0.1f);
        curtain.DOFillAmount(startingFillAmount, fillingTime);
    }
}
