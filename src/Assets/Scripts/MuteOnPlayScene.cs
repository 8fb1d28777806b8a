/*
 * Toggles the global audio pause and shows whichever icon matches the new state.
 * AudioListener.pause, not a local flag, decides the direction of each toggle.
 */
using UnityEngine;

public class MuteOnPlayScene : MonoBehaviour 
{
    public GameObject MuteIcon;
    public GameObject UnmuteIcon;

    public void MuteUnmute()
    {
        if(AudioListener.pause)
        {
            Unmute();
        }
        else
        {
            Mute();
        }
    }

    private void Mute()
    {
        MuteIcon.SetActive(true);
        UnmuteIcon.SetActive(false);
        AudioListener.pause = true;
    }

    private void Unmute()
    {
        MuteIcon.SetActive(false);
        UnmuteIcon.SetActive(true);
        AudioListener.pause = false;
    }
}
