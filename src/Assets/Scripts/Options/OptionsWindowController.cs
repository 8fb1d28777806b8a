/*
 * On Start, sets the music and sound toggles on when GameSettings reports that channel muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsWindowController : MonoBehaviour {
    
    public Toggle musicToggle;
    public Toggle soundToggle;

    void Start(){
        musicToggle.isOn = GameSettings.Instance.IsMusicMuted();
        soundToggle.isOn = GameSettings.Instance.IsSoundMuted();
    }
}
