/*
 * Drives the deck-building window. It builds one card UI per entry in cards, restores the saved
 * deck into the deck slots and lets the player put a selected card into a free slot or swap it
 * into a full one. When destroyed, it writes the deck back through DeckConfigurer. heroPreviewed
 * is the shared state between these steps: PreviewCard sets it, and SetCard, ButtonClicked and
 * SetCardForStart each hand it to a slot, hide it and clear it. currentMaxCant is the highest
 * usable slot index, and slerping both blocks repeated placements and drives the deck movement in
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DeckWindowController : MonoBehaviour
{
    private static DeckWindowController instance;
    public static DeckWindowController Instance 
    { 
        get 
        {
            return instance;
        } 
    }
    [Serializable]
    public class CardSprite
    {
        public Sprite sprite;
        public PlayerState.PlayerInventory.Card.AllCards type;
    }

    public List<CardDeckController> cardsInDeck;
    public GameObject cardUiModel;
    public GeneralPreviewStats informationPanel;
    public Button backInformationPanel;

    public GameObject dontHaveEnoughCandies;

    public RectTransform[] comingSoonCards;

    public List<CardSprite> cards;

    public GameObject blockCard4, blockCard5;

    public Sprite emptyCardImage;

    public RectTransform Deck;
    public float slerpTime;
    public float lerpSpd = 20;
    public int maxCards =15;

    public Transform cardsToAdd;

    public RectTransform parentCard;

    public List<HeroCard> heroesCard = new List<HeroCard>();
    public List<HeroCard> cardsOwned;

    HeroCard previousHeroPreviewed;

    HeroCard heroPreviewed;

    public GameObject firstUpgradeTutorial;

    /// <summary>
    /// init makes BuildDeckInterface run once even though Awake and OnEnable both call it. slerping
    /// is true while a placement or the replace-slot panel is in progress.
    /// </summary>
    bool init, slerping;

    int currentMaxCant;

    public GameObject selectionPanel, selectionCards;
    public Button[] selectionButtons;
    public Button cancelButton;

    private void Awake()
    {
        instance = this;
        cardsOwned = new List<HeroCard>();
        if (!init)
        {
            BuildDeckInterface();
        }

        GetComponentInChildren<CardOrder>().SetChildrens();

        // SetUserDeck clears played before its first yield. So when OnEnable runs right after
        // Awake, it does not start a second restore.
        if (DeckConfigurer.Instance.played)
        {
            StartCoroutine(SetUserDeck(true));
        }

        // Cancelling clears slerping at once and drops the per-slot listeners added by SetCard, so
        // they do not pile up the next time the panel opens.
        cancelButton.onClick.AddListener(() => 
        {
            selectionPanel.SetActive(false);
            selectionCards.SetActive(true);
            slerping = false;

            for (int i = 0; i < selectionButtons.Length; i++)
            {
                selectionButtons[i].onClick.RemoveAllListeners();
            }
        });
    }

    void OnDestroy()
    {
        if (cardsInDeck != null)
            {
                // Each slot becomes its card type, or none when empty, so the saved list keeps one
                // entry per slot in slot order.
                DeckConfigurer.Instance.PlayerDeck = (from curr in cardsInDeck.Aggregate(new List<PlayerState.PlayerInventory.Card.AllCards>(), (acu, curr) => { acu.Add(curr.haveCard ? curr.card.type : PlayerState.PlayerInventory.Card.AllCards.none); return acu; }) select curr).ToList();
                DeckConfigurer.Instance.Save();
            }
    }

    public void OnEnable()
    {
        if (!init)
        {
            cardsOwned = new List<HeroCard>();
            BuildDeckInterface();
        }

        GetComponentInChildren<CardOrder>().SetChildrens();

        if (DeckConfigurer.Instance.played)
        {
            StartCoroutine(SetUserDeck(false));
        }

        // Moving each coming-soon card to the last index in turn leaves all of them at the end of
        // parentCard.
        foreach (RectTransform comingSoonCard in comingSoonCards)
        {
            comingSoonCard.transform.SetSiblingIndex(parentCard.childCount-1);
        }
    }

    public void UnSelection()
    {
        for (int i = 0; i < heroesCard.Count; i++)
        {
            heroesCard[i].UnselectedCard();
        }
        for (int i = 0; i < cardsInDeck.Count; i++)
        {
            cardsInDeck[i].ButtonOff();
        }
    }

    public void DeSelectAllHeroCards()
    {
        foreach (HeroCard hero in cardsOwned)
        {
            hero.UnselectedCard();
        }
    }

    public void DeSelectAllCardsInDeck()
    {
        foreach (CardDeckController card in cardsInDeck)
        {
            card.ButtonOff();
        }
    }

    IEnumerator SetUserDeck(bool deactivate)
    {
        DeckConfigurer.Instance.played = false;

        // Every slot must finish its own setup before CardConfigure is called on it.
        yield return new WaitUntil(() => cardsInDeck.TrueForAll(a => a.configured));

        // Deck entry i goes to slot i. Each matching hero card is added to heroesCard and hidden
        // from the card list by SetCardForStart.
        for (int i = 0; i < DeckConfigurer.Instance.PlayerDeck.Count; i++)
        {
            for (int j = 0; j < cardsToAdd.childCount; j++)
            {
                if (cardsToAdd.GetChild(j).GetComponent<HeroCard>() != null && cardsToAdd.GetChild(j).GetComponent<HeroCard>().type == DeckConfigurer.Instance.PlayerDeck[i])
                {
                    heroesCard.Add(heroPreviewed = cardsToAdd.GetChild(j).GetComponent<HeroCard>());
                    SetCardForStart(i);
                }
            }
        }

        var userProg = InfoContainer.Instance.GetUserProgressInfo();
        int levels = userProg.GetUnblokedCount(ProgressMapManager.ProgresMapSelectorType.ProgressMap);
        // With 7 unlocked levels, the first branch sets currentMaxCant to 3 and clears slot 4.
        // With 10 or more, the second branch raises it to 4. With 4 or fewer, the last branch sets
        // 2 and clears slots 3 and 4.
        if (levels > 4)
        {
            blockCard4.SetActive(false);
            currentMaxCant = 3;
            if (levels < 10)
            {
                cardsInDeck[4].UnSelection();
            }
        }
        if (levels >= 10)
        {
            currentMaxCant = 4;
            blockCard5.SetActive(false);
        }
        if (levels <= 4)
        {
            currentMaxCant = 2;
            cardsInDeck[3].UnSelection();
            cardsInDeck[4].UnSelection();
        }
        // When started from Awake, the window is hidden again once the deck is restored.
        if (deactivate)
         {
            gameObject.SetActive(false);
         }
    }

    public void SetCardForStart(int order)
    {
        cardsInDeck[order].CardConfigure(heroPreviewed);
        heroPreviewed.gameObject.SetActive(false);
        heroPreviewed = null;
    }

    public void SetCard()
    {
        // Checks only the usable slots 0 through currentMaxCant. When all of them are filled, the
        // player picks one to replace instead of a free slot being used.
        if ((from x in cardsInDeck.Take(currentMaxCant + 1) select x.haveCard).All(x => x == true)) 
        {
            selectionPanel.SetActive(true);
            slerping = true;
            StartCoroutine(StopSlerp());

            for (int i = 0; i < selectionCards.transform.childCount && i <= currentMaxCant; i++)
            {
                selectionCards.transform.GetChild(i).gameObject.SetActive(true);
                // A per-iteration copy; capturing i directly would give every listener the loop's
                // final value.
                int index = i;
                selectionButtons[i].onClick.AddListener(() => ButtonClicked(index));
            }
        }

        // Setting slerping at the first empty slot stops the loop from placing the same card
        // again. If the replace panel was opened above, slerping is already true and nothing is
        // placed here.
        for (int i = 0; i < cardsInDeck.Count && i <= currentMaxCant; i++)
        {
            if (heroPreviewed != null && !slerping && cardsInDeck[i].haveCard == false)
            {
                slerping = true;
                cardsInDeck[i].CardConfigure(heroPreviewed);
                heroPreviewed.gameObject.SetActive(false);
                heroPreviewed = null;
                StartCoroutine(StopSlerp());
            }
        }
    }

    void ButtonClicked(int index)
    {
        selectionPanel.SetActive(false);
        Debug.Log(index +" ->"+ cardsInDeck[index].name);
        var deckSlot = cardsInDeck[index];
        // The card now in the slot is shown again in the card list before the slot is cleared and
        // given heroPreviewed.
        deckSlot.card.gameObject.SetActive(true);
        deckSlot.UnSelection();
        deckSlot.CardConfigure(heroPreviewed);
        heroPreviewed.gameObject.SetActive(false);
        heroPreviewed = null;

        for (int i = 0; i < selectionButtons.Length; i++)
        {
            selectionButtons[i].onClick.RemoveAllListeners();
        }
    }

    IEnumerator StopSlerp()
    {
        yield return new WaitForSeconds(slerpTime);
        slerping = false;
    }

    void Update()
    {
        if (slerping)
        {
            // Each frame the deck covers deltaTime times lerpSpd of the remaining distance to y 2.
            // At 60 frames per second and lerpSpd 20, that is a third of the gap per frame.
            Deck.position = Vector3.Lerp(Deck.position, new Vector3(Deck.position.x, 2, 0), Time.deltaTime * lerpSpd );
        }
    }

    public void ActivateCardDeselected(HeroCard card)
    {
        foreach (HeroCard hero in cardsOwned)
        {
            if (hero.Equals(card))
            {
                hero.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void PreviewCard(HeroCard hero)
    {
        previousHeroPreviewed = heroPreviewed;
        if (previousHeroPreviewed != null && previousHeroPreviewed != hero)
        {
            previousHeroPreviewed.UnselectedCard();
        }
        heroPreviewed = hero;
    }

    void BuildDeckInterface()
    {
        init = true;

        InfoContainer.Instance.GetUserCardProgressInfo(gameObject);

        int cantCards = maxCards;

        List<Transform> hijos = new List<Transform>();
        
        foreach (RectTransform card in comingSoonCards)
        {
            card.gameObject.SetActive(true);
            card.SetParent(parentCard, false);
        }
        // Walked from last to first because unparenting removes a child from cardsToAdd's list.
        // Cards are detached before Destroy, which is deferred to the end of the frame, so the
        // cards built below are the only hero cards under cardsToAdd at once.
        for (int i = cardsToAdd.childCount - 1; i >= 0; i--)
        {
            hijos.Add(cardsToAdd.GetChild(i));
            if (hijos[hijos.Count - 1].gameObject.name != "ComingSoonCard")
            {
                hijos[hijos.Count - 1].parent = null;
            }
        }
        foreach (Transform hijo in hijos)
        {
            if (hijo.gameObject.name != "ComingSoonCard")
            {
                Destroy(hijo.gameObject);
            }
        }

        foreach (var card in cards)
        {
            CardCheck(card.type.ToString(), card.sprite, CardLevelController.Instance.MyStats(card.type), false, card.type);
            cantCards--;
        }
    }

    GameObject CardCheck(string name, Sprite image, OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> card, bool isBlank=false, PlayerState.PlayerInventory.Card.AllCards myType = PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady)
    {
        GameObject uiElement = Instantiate(cardUiModel);

        uiElement.gameObject.name = name;

        HeroCard heroCard = uiElement.GetComponent<HeroCard>();

        heroCard.cardName = name;
        heroCard.type = myType;
        heroCard.cardImage.sprite = image;
        heroCard.cardImageSprite = image;

        uiElement.GetComponent<HeroCard>().cardPreviewStatsPanel = informationPanel;
        backInformationPanel.onClick.AddListener(uiElement.GetComponent<HeroCard>().BackFromInfo);
        heroCard.UpdateInformation(card);
               
        if (!heroesCard.Contains(heroCard))
        {
            heroesCard.Add(heroCard);
        }

        if (isBlank)
        {
            heroCard.cardLevel = 0;
            heroCard.cardLevelText.text = "";
            heroCard.valueToUpgrade = 0;
        }
        else if (card != null)
        {
            // The stored level is zero-based and the card shows it one-based. For a stored level
            // of 2, the card shows 3 and takes its attack from upgrades[2].
            int cardLevel = CardLevelController.Instance.GetHeroLevel(card.Item2.cardType) + 1;
            heroCard.cardLevel = cardLevel;
            heroCard.cardLevelText.text = cardLevel.ToString();
            heroCard.cardAttack = card.Item1.upgrades[cardLevel - 1].damage;
            heroCard.cardCadency = -50000;
            heroCard.cardRange = -50000;
            // The int overload of Random.Range excludes the upper bound, so this gives 50 to 149.
            heroCard.valueToUpgrade = UnityEngine.Random.Range(50, 150);

            heroCard.cardUseButton.GetComponent<Button>().onClick.AddListener(SetCard);

            heroCard.cardUpgradeButton.GetComponent<Button>().onClick.AddListener(() => UpgradeCard(uiElement));

            heroCard.cardInformationButton.GetComponent<Button>().onClick.AddListener(uiElement.GetComponent<HeroCard>().PreviewStatsCard);

            // A tap selects the card, and a long press opens its stats just like the information
            // button does.
            uiElement.AddComponent<ButtonLongPress>().onClick.AddListener(uiElement.GetComponent<HeroCard>().SelectCard);
            uiElement.GetComponent<ButtonLongPress>().onLongPress.AddListener(uiElement.GetComponent<HeroCard>().PreviewStatsCard);

            cardsOwned.Add(uiElement.GetComponent<HeroCard>());
        }

        uiElement.transform.SetParent(cardsToAdd.transform, false);
        return uiElement;
    }

    void UpgradeCard(GameObject uiElement)
    {
        HeroCard hero = uiElement.GetComponent<HeroCard>();

        // Level 12 is the cap. At the cap, or when CanBeUpdated is false, the card is deselected
        // and the not-enough-candies panel is shown without upgrading.
        if (hero.cardLevel >= 12 || !hero.CanBeUpdated)
        {
            hero.UnselectedCard();
            dontHaveEnoughCandies.SetActive(true);
            return;
        }

        hero.UpgradeCard();

        // The tutorial flag is set right after the tutorial is shown.
        if (Backend.Instance.IsFirstUpgradeTutorialAvailable())
        {
            firstUpgradeTutorial.SetActive(true);
            Backend.Instance.SetFirstUpgradeTutorial(1);
        }

        dontHaveEnoughCandies.SetActive(false);
    }
}
