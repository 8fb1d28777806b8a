/*
 * Activates a window and, if it has a UIIntroOutroController, resets it and plays its intro.
 * Closing only deactivates the window, with no outro.
 */
using UnityEngine;

//Abre y cierra las ventanas (paneles) del menu
public class WindowManager : MonoBehaviour
{
    public float transitionDuration = 0.3f;

    public void OpenWindow(GameObject window)
    {
        window.SetActive(true);

        UIIntroOutroController intro = window.GetComponent<UIIntroOutroController>();
        if (intro != null)
        {
            intro.Initialize();
            intro.Show(transitionDuration);
        }
    }

    public void CloseWindow(GameObject window)
    {
        window.SetActive(false);
    }
}
