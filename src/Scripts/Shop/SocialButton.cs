/*
 * Shows an icon for timeToOff seconds whenever IconOn is called, and lets only one such timer run
 * at a time.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// This class has the correspondent behaviour of the social button
/// </summary>
public class SocialButton : MonoBehaviour
{    
    public GameObject icon;
    public float timeToOff;

    Coroutine _coroutine;

    private void OnEnable()
    {
        if (icon.activeSelf)
        {
            icon.SetActive(!icon.activeSelf);

            // Disabling the object stops a running coroutine mid-wait and leaves the icon shown
            // with a stale handle, so enabling again hides the icon and clears the handle.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }
    }

    public void IconOn()
    {
        if (_coroutine == null)
        {
            _coroutine = StartCoroutine(Off());
        }
    }

    /// <summary>
    /// Toggles the icon instead of setting it, so this assumes the icon starts hidden.
    /// </summary>
    IEnumerator Off()
    {
        icon.SetActive(!icon.activeSelf);
        yield return new WaitForSeconds(timeToOff);
        icon.SetActive(!icon.activeSelf);
        _coroutine = null;
    }
}
