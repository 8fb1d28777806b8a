/*
 * Show and Hide both fire the attached ExternalDispatcher's action, but only when the shown flag
 * actually changes, so repeated calls do nothing.
 */
using UnityEngine;

public class UIEnvironment : MonoBehaviour
{
    private bool showed;

    public void Show()
    {
        if (showed)
        {
            return;
        }

        GetComponent<ExternalDispatcher>().DispatchAction();
        showed = true;
    }

    public void Hide()
    {
        if (!showed)
        {
            return;
        }

        GetComponent<ExternalDispatcher>().DispatchAction();
        showed = false;
    }
}
