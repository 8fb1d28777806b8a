/*
 * Handles a click on the continue control. It tells OpenBoosterEventDispacher to open a booster,
 * resets the background colour and turns off the flipped cards. It then reactivates the optional
 * settings button and shadow, and starts the deck tutorial unless disallowTutorial is set.
 */
using UnityEngine;


public class ContinueButton : MonoBehaviour
{
    public SpriteRenderer backGround;
    public Color normalColor;
    public DeckScreenTutorial screenTutorial;
    public bool disallowTutorial;
    public FlipCardsFromBooster flipCard;
    public GameObject shadow;
    public GameObject settingsButton;

    private void OnMouseUp()
    {

        Continue();
    }
    public void Continue()
    {
        OpenBoosterEventDispacher.Instance.OpenBooster();
        backGround.color = normalColor;
        flipCard.OffFlipCards();
        if (settingsButton != null)
        {
            settingsButton.SetActive(true);
        }
        if (shadow != null)
        {
            shadow.gameObject.SetActive(true);
        }
        if (disallowTutorial)
        {
            return;
        }
        screenTutorial.StartTutorial();
    }
}
