/*
 * Drives a settings menu. OpenSettingsMenu toggles between a coroutine that activates the buttons
 * in list order, one per timeToOnButtons delay, before showing the ID and languages sections, and
 * one that deactivates them in reverse order. QuickCloseSettings hides everything at once. Mute
 * state lives in AudioListener.pause, mirrored by a pair of icons, and the credits panel is
 * toggled on its own. Start unpauses audio and fills the player ID and app version labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingButtons : MonoBehaviour
{
    public float timeToOnButtons;

    public List<GameObject> SettingButtonsContainer;

    public GameObject MuteIcon;
    public GameObject UnmuteIcon;
    public GameObject playFabIDContainer;
    public GameObject LanguagesSection;

    public Text playFabID;
    public Text appID;

    public GameObject credits;

    /// <summary>
    /// Whether the menu counts as open; flipped by OpenSettingsMenu and QuickCloseSettings.
    /// </summary>
    bool on;

    void Start()
    {
        MuteIcon.SetActive(false);
        UnmuteIcon.SetActive(true);

        AudioListener.pause = false;

        // An empty player ID is shown as Disconnected.
        playFabID.text = "ID: " + (PlayFabLogin.Instance.playfabID == "" ? "Disconnected" : PlayFabLogin.Instance.playfabID);
        appID.text = "APP VERSION: " + Application.version;
    }

    public void OnCredits()
    {
        credits.SetActive(true);
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled time, then closes the menu instantly.
    /// </summary>
    IEnumerator QuickClose()
    {
        yield return new WaitForSeconds(0.1f);

        QuickCloseSettings();
    }

    public void OffCredits()
    {
        credits.SetActive(false);
    }

    public void OpenSettingsMenu()
    {
        if (!on)
        {
            // Stopping first keeps an opening and a closing sequence from running at once.
            StopAllCoroutines();
            StartCoroutine(OnButtons());
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(OffButtons());
        }
        on = !on;
    }

    public void MuteUnmute()
    {
        if (AudioListener.pause)
            Unmute();
        else
            Mute();
    }

    public void QuickCloseSettings()
    {
        on = !on;
        playFabIDContainer.SetActive(false);
        LanguagesSection.SetActive(false);
        foreach (GameObject btn in SettingButtonsContainer)
        {
            btn.SetActive(false);
        }
    }

    void Mute()
    {
        MuteIcon.SetActive(true);
        UnmuteIcon.SetActive(false);

        AudioListener.pause = true;
    }

    void Unmute()
    {
        MuteIcon.SetActive(false);
        UnmuteIcon.SetActive(true);
        AudioListener.pause = false;
    }

    IEnumerator OnButtons()
    {
        foreach (GameObject btn in SettingButtonsContainer)
        {
            // The wait comes before each button, so with three buttons the last appears after
            // three delays.
            yield return new WaitForSeconds(timeToOnButtons);

            btn.SetActive(true);
        }
        playFabIDContainer.SetActive(true);
        LanguagesSection.SetActive(true);
    }

    IEnumerator OffButtons()
    {
        for (int i = SettingButtonsContainer.Count - 1; i > -1; i--)
        {
            // Inactive buttons cost no delay, so a menu interrupted while opening closes only as
            // slowly as its shown buttons.
            if (SettingButtonsContainer[i].activeInHierarchy)
                yield return new WaitForSeconds(timeToOnButtons);
            else
                yield return new WaitForSeconds(0);

            SettingButtonsContainer[i].SetActive(false);
            // These are hidden on the first pass, right after the last button in the list.
            playFabIDContainer.SetActive(false);
            LanguagesSection.SetActive(false);
        }
    }
}
