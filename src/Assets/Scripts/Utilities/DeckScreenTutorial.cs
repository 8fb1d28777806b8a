/*
 * Shows the deck screen tutorial only while Backend reports it available. The flag is cleared
 * first, so later calls do nothing.
 */
using UnityEngine;

public class DeckScreenTutorial : MonoBehaviour
{
    public GameObject tutorial;

    public void StartTutorial()
    {
        if (Backend.Instance.IsTutorialDeckScreenAvailable())
        {
            Backend.Instance.SetTutorialDeckScreen(false);
            tutorial.SetActive(true);
        }
    }
    
    public void OffTutorial()
    {
        tutorial.SetActive(false);
    }
}
