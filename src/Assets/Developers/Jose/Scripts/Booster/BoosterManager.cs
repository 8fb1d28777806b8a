/*
 * Drives the booster screen. On enable it finds the player state and the countdown and card-level
 * controllers, then marks each booster slot as open, locked or empty from the owned count. When a
 * booster is opened, it fills the cards panel with random sprites. Each call to
 * CardReveleadFromBooster then moves the reveal one step, and cardsRevelead and isCardOpenPhase
 * hold that state between calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class BoosterManager : MonoBehaviour
{
    public GameObject boosterPanel;
    public GameObject unlockBoosterPanel;
    public GameObject cardsPanel;
    /// <summary>
    /// Read from PlayerState.GetPlayerLives in Init, and counted down once per slot in SetBoosters.
    /// </summary>
    private int boosterOwned;
    public Sprite[] cards;
    public Booster[] boosterSlots;
    public Booster boosterPromoSlot;
    public Sprite boosterImage;
    public Animator animatorPanel;
    public GameObject[] cardsToSet;
    public Image[] cardsImageToSet;
    public Text[] cardsLevelsToSet;
    public Image[] cardsAmountsToSet;
    /// <summary>
    /// One-based index of the card being revealed; any value above 5 ends the reveal.
    /// </summary>
    public int cardsRevelead;
    /// <summary>
    /// True when the next reveal call opens a card, false when it plays that card's final
    /// animation.
    /// </summary>
    public bool isCardOpenPhase;
    public bool nextCardAvailable;
    public GameObject boosterStepButton;
    public GameObject boosterDoneButton;
    private PlayerState playerState;
    private LifeCounterController boosterCounter;
    private CardLevelController cardLevelController;
    public Text previewAttackValue;

    public Text previewRangeValue;

    public Text previewCadencyValue;

    private void OnEnable()
    {

        playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
        boosterCounter = FindObjectOfType<LifeCounterController>();
        cardLevelController = FindObjectOfType<CardLevelController>();
        Init();

    }

    public void Init()
    {
        boosterOwned = playerState.GetPlayerLives();
        cardsRevelead = 1;
        isCardOpenPhase = true;
        SetBoosters();
    }

    private void SetBoosters()
    {
        // The local copy drops by one per slot, so 2 owned and 4 slots give Open, Open, Locked,
        // Empty.
        var booster = boosterOwned;

        foreach (Booster boosterSlot in boosterSlots)
        {
            if (booster > 0)
                boosterSlot.BoosterBuilder(this, BoosterStatusEnum.Open, boosterImage, boosterCounter.minutes.text, boosterCounter.seconds.text);
            else if (booster == 0)
                boosterSlot.BoosterBuilder(this, BoosterStatusEnum.Locked, boosterImage, boosterCounter.minutes.text, boosterCounter.seconds.text);
            else if (booster < 0)
                boosterSlot.BoosterBuilder(this, BoosterStatusEnum.Empty, boosterImage, boosterCounter.minutes.text, boosterCounter.seconds.text);
            booster--;
        }
    }

    public void ShowButton()
    {
    }
    public void CardReveleadFromBooster()
    {
        // After card 5's final step cardsRevelead is 6, so the next call triggers cardFinished and
        // shows the done button.
        if (cardsRevelead > 5)
        {
            animatorPanel.SetTrigger("cardFinished");
            boosterDoneButton.SetActive(true);
            return;
        }
        if (isCardOpenPhase)
        {
            cardsToSet[cardsRevelead - 1].gameObject.SetActive(true);
            isCardOpenPhase = false;
            animatorPanel.SetTrigger("cardOpen" + cardsRevelead);
        }
        else
        {
            // The index is raised before the trigger, so the trigger still names the card just
            // opened, e.g. cardFinal1 when moving to 2.
            cardsRevelead += 1;
            nextCardAvailable = true;
            isCardOpenPhase = true;
            animatorPanel.SetTrigger("cardFinal" + (cardsRevelead - 1));
        }
    }

    public void SetCardsBoosters()
    {
        boosterDoneButton.SetActive(false);
        for (int i = 0; i < cardsToSet.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so every index is valid, and the
            // same sprite may appear twice.
            cardsImageToSet[i].sprite = cards[Random.Range(0, cards.Length)];
            cardsToSet[i].gameObject.SetActive(false);
        }

    }


    public void OpenBooster(int type)
    {
        // Type 1 calls PlayerLost and type 2 spends one gem; any other value does nothing.
        switch (type)
        {
            case 1:
                cardsPanel.SetActive(true);
                SetCardsBoosters();
                playerState.PlayerLost();
                boosterPanel.SetActive(false);
                break;
            case 2:
                unlockBoosterPanel.SetActive(false);
                cardsPanel.SetActive(true);
                playerState.SpendGems(1);
                SetCardsBoosters();
                boosterPanel.SetActive(false);
                break;

        }

    }
}
