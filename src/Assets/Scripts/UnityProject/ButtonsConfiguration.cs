/*
 * Holds button colors and sizes behind a static instance set in Awake; the last instance to wake
 * is the one read.
 */
using UnityEngine;

public class ButtonsConfiguration : MonoBehaviour
{
    #region Fields

    public static ButtonsConfiguration instance;
    [Header("Button Color")]
    public Color buttonActivatedColor;
    public Color buttonDisableColor;
    [Header("Button Color")]
    public Vector2 buttonSize;
    public Vector2 iconSize;
    #endregion

    #region MonoBehaviourCallbacks
    
    private void Awake()
    {
        instance = this;

        // A zero buttonSize replaces both sizes with defaults, overwriting any iconSize set.
        if (buttonSize.Equals(Vector3.zero))
        {
            buttonSize = new Vector2(389, 380);
            iconSize = new Vector2(223, 237);
        }
    }

    #endregion
}
