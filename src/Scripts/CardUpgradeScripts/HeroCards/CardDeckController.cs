/*
 * Drives one deck slot for a hero card: CardConfigure(HeroCard) fills it, the parameterless
 * overload empties it, and Update refreshes the name, upgrade arrow and update button every frame
 * while a card is held. Selecting a filled slot through DeselectCard switches off the buttons on
 * every other slot, shows the unselect button plus either update or info, and hides them again
 * after five seconds. UpdateButton performs the upgrade through CardLevelController and the
 * inventory, then notifies the OpenBoosterEventDispacher listeners.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardDeckController : MonoBehaviour

{

    //cosas de las cartas
    public DeckWindowController deckWindowController;

    //cartas vacias y con cartas
    public Image cardBlankImage;
    public Image cardRealImage;

    //nivel de la carta
    public Text cardLevelText;
    public Text cardLevelText2;

    //nombre de la carta
    public Text cardNameText;

    public Button comfirmUnSelection;

    //carta que guarde aqui
    public HeroCard card;

    [HideInInspector]
    public bool haveCard;
    [HideInInspector]
    public bool configured;

    //lista de cartas en el deck
    List<CardDeckController> cardsInDeck;


    public Button updateButton;
    public Button infoButton;

    public GameObject arrow;
    public Image arrowImage;
    public Color arrowNormalColor;
    public Color arrowWithoutCandiesColor;

    public GameObject particles;

    public bool canBeUpdated;

    int cardCount;

    public GameObject firstUpgradeTutorial;

    private void Start()
    {
        deckWindowController = FindObjectOfType<DeckWindowController>();

        // Every slot starts empty; only the HeroCard overload fills it.
        CardConfigure();

        cardsInDeck = new List<CardDeckController>();
        // Replaces the empty list just created, and removing this slot leaves only the others,
        // which DeselectCard switches off.
        cardsInDeck = FindObjectsOfType<CardDeckController>().ToList();
        cardsInDeck.Remove(this);
    }

    void CardConfigure()
    {
        // With canBeUpdated false, the arrow set later in ButtonOff or UnSelection stays hidden.
        canBeUpdated = false;
        configured = true;
        cardRealImage.gameObject.SetActive(false);
        haveCard = false;
        cardLevelText2.gameObject.SetActive(false);
        cardNameText.gameObject.SetActive(false);
        infoButton.onClick.RemoveAllListeners();

        card = null;
        cardLevelText.text = "";
        arrow.SetActive(false);
    }

    public void CardConfigure(HeroCard hero)
    {
        // Seeded from the card here, but Update recomputes canBeUpdated every frame.
        canBeUpdated = hero.CanBeUpdated;
        cardRealImage.gameObject.SetActive(true);
        cardLevelText2.gameObject.SetActive(true);
        cardNameText.gameObject.SetActive(true);
        card = hero;
        infoButton.onClick.RemoveAllListeners();
        infoButton.onClick.AddListener(card.PreviewStatsCard);

        haveCard = true;
        cardCount = PlayerState.Instance.inventory.GetCardCount(card.type);
        cardLevelText.text = hero.cardLevel.ToString();
        cardNameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(card.cardName);
        cardRealImage.sprite = hero.cardImageSprite;
        arrow.SetActive(canBeUpdated);
    }

    private void Update()
    {
        if (card != null)
        {
            cardNameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(card.cardName);
            // A card is upgradeable when CardLevelController accepts the owned count and its level
            // is below 12; the arrow colour and the update button's interactability depend
            // separately on CanPayTheUpgrade.
            canBeUpdated = CardLevelController.Instance.CanUpgradeThisCard(card.type, (PlayerState.Instance.inventory.GetCardCount(card.type))) && card.cardLevel < 12;
            arrowImage.color = CardLevelController.Instance.CanPayTheUpgrade(card.type) ? arrowNormalColor : arrowWithoutCandiesColor;
            updateButton.interactable = CardLevelController.Instance.CanPayTheUpgrade(card.type);
            arrow.SetActive(canBeUpdated);
        }
    }

    public void DeselectCard()
    {
        if (haveCard)
        {
            // Stopping a pending AutoDeActive restarts the five-second timeout when the slot is
            // selected again.
            StopAllCoroutines();
            foreach (var cards in cardsInDeck)
            {
                cards.ButtonOff();
            }
            comfirmUnSelection.gameObject.SetActive(true);
            DeckWindowController.Instance.DeSelectAllHeroCards();
            // Update and info are mutually exclusive: info shows only when no upgrade is offered.
            updateButton.gameObject.SetActive(canBeUpdated && card.cardLevel < 12);
            infoButton.gameObject.SetActive(!updateButton.gameObject.activeSelf);
            arrow.SetActive(false);

             StartCoroutine(AutoDeActive());
        }
    }

    public void ButtonOff()
    {
        comfirmUnSelection.gameObject.SetActive(false);
        updateButton.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);
        arrow.SetActive(canBeUpdated);
        StopAllCoroutines();
    }

    public void UnSelection()
    {
        // Uses Unity's object truth test, so a destroyed card also counts as absent.
        if (card)
        {
            card.UnselectedCard();

            cardLevelText2.gameObject.SetActive(false);
            card.gameObject.SetActive(true);
            // Empties the slot, which resets canBeUpdated, so the arrow set at the end of this
            // block is hidden.
            CardConfigure();

            haveCard = false;

            infoButton.onClick.RemoveAllListeners();
            card = null;
            comfirmUnSelection.gameObject.SetActive(false);
            updateButton.gameObject.SetActive(false);
            infoButton.gameObject.SetActive(false);
            arrow.SetActive(canBeUpdated);
        }
    }

    IEnumerator AutoDeActive()
    {
        yield return new WaitForSeconds(5);
        ButtonOff();
    }

    /// <summary>
    /// Requires a card in the slot; the first-upgrade tutorial is shown and flagged in Backend
    /// whether or not the upgrade can be paid.
    /// </summary>
    public void UpdateButton()
    {
        if (Backend.Instance.IsFirstUpgradeTutorialAvailable())
        {
            firstUpgradeTutorial.SetActive(true);
            Backend.Instance.SetFirstUpgradeTutorial(1);

        }

        if (CardLevelController.Instance.CanPayTheUpgrade(card.type))
        {
            // The new level comes from the inventory's level plus one, not from card.cardLevel;
            // for example, inventory level 4 displays and stores 5.
            int newCardLevel = PlayerState.Instance.inventory.MyLvl(card.type) + 1;
            cardLevelText.text = newCardLevel.ToString();
            card.cardLevel = newCardLevel;
            particles.GetComponent<ParticleSystem>().Play();

            // The cost is captured before UpgradeCard and LvlUp run, at the level the card is
            // leaving.
            int currentNeededCardDust = CardLevelController.Instance.CardsNeededToUpgradeThisCard(card.type);

            CardLevelController.Instance.UpgradeCard(card.type);

            PlayerState.Instance.inventory.RemoveCards(currentNeededCardDust, card.type);

            PlayerState.Instance.inventory.LvlUp(card.type);

            // Notifies every subscribed listener once the inventory has changed.
            OpenBoosterEventDispacher.Instance.OpenBooster();

            // Re-evaluated with the new level, so a card that reaches 12 shows the info button
            // instead.
            updateButton.gameObject.SetActive(card.CanBeUpdated && card.cardLevel < 12);
            infoButton.gameObject.SetActive(!updateButton.gameObject.activeSelf);
        }
    }


}
