/*
 * Shows a popup of defender cards the player has newly obtained since the last check. Start
 * snapshots the inventory into myCards and builds a table of localized special-attack texts, so it
 * must run before CheckNewCards. CheckNewCards compares the live inventory against that snapshot
 * and collects the new cards. It also resets the deck window's card selections. If any cards are
 * new, it refreshes the snapshot and opens the panel. The arrow buttons move currentIndex with
 * wrap-around, and FillUp redraws the title and stats through CardLevelController, choosing the
 * special or general panel for each card type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DefendersChecker : MonoBehaviour
{
    [Header("[Properties]")] 
    [SerializeField] private List<CheckCards> myCards;
    [SerializeField] private List<CheckCards> newCards;
    [SerializeField] private int newCardsCount;
    [SerializeField] private int currentIndex;
    [SerializeField] private Text defendersTitle;
    
    [Header("[Panel Info]")] 
    [SerializeField] private GameObject panelDefendersChecker;
    [SerializeField] private GameObject panelArrows;
    [SerializeField] private Button rightButton;
    [SerializeField] private Button leftButton;
    
    [Header("[Defender Details]")] 
    [SerializeField] private Text nameText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Text attackTypeText;
    [SerializeField] private Text rangeText;
    [SerializeField] private Text unspawnText;
    [SerializeField] private Text damageText;
    [SerializeField] private Text attackCoolDown;
    [SerializeField] private Text specialPropertie;
    [SerializeField] private Text candiesToUpgrade;
    
    [Header("[Panels]")] 
    [SerializeField] private GameObject generalProperties;
    [SerializeField] private GameObject specialProperties;

    [Header("[Image]")] 
    [SerializeField] private Image cardImage;

    [Header("[Special Cards Details]")]
    [SerializeField] private string theFortuneTellerSpecialAttackLK;
    [SerializeField] private string theRingmasterSpecialAttackLK;
    [SerializeField] private string theBearSpecialAttackLK;
    [SerializeField] private string theLionSpecialAttackLK;
    [SerializeField] private string theKangarooSpecialAttackLK;
    [SerializeField] private string theBeardedLadySpecialAttackLK;

    /// <summary>
    /// Keys are the special cards. Whether a type is present decides which panel FillInformation
    /// shows, and each value is used as a format string for that card's one computed value.
    /// </summary>
    private Dictionary<PlayerState.PlayerInventory.Card.AllCards, string> _specialCardsDict;

    public void Start()
    {
        rightButton.onClick.AddListener(Right);
        leftButton.onClick.AddListener(Left);
        // myCards copies every inventory card except gems and none, here and again after each
        // popup, and CheckNewCards compares against it.
        myCards = new List<CheckCards>();
        FillMyCards();
        
        _specialCardsDict = new Dictionary<PlayerState.PlayerInventory.Card.AllCards, string>();

        // Texts are localized once, at Start, in the language active then.
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheFortuneTeller, DFTGames.Localization.LocalizeBase.GetLocalizedString(theFortuneTellerSpecialAttackLK));
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheRingmaster, DFTGames.Localization.LocalizeBase.GetLocalizedString(theRingmasterSpecialAttackLK));
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheBear, DFTGames.Localization.LocalizeBase.GetLocalizedString(theBearSpecialAttackLK));
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheLion, DFTGames.Localization.LocalizeBase.GetLocalizedString(theLionSpecialAttackLK));
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheKangaroo, DFTGames.Localization.LocalizeBase.GetLocalizedString(theKangarooSpecialAttackLK));
        _specialCardsDict.Add(PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady, DFTGames.Localization.LocalizeBase.GetLocalizedString(theBeardedLadySpecialAttackLK));
    }
    
    public void CheckNewCards()
    {
        newCards = new List<CheckCards>();
        currentIndex = 0;

        for (var i = 0; i < PlayerState.Instance.inventory.allCards.Count; i++)
        {
            var myCard = myCards.Find(x => x.myCard == PlayerState.Instance.inventory.allCards[i].myCard);
            // A card counts as new when it is level 1, owned now, not gems or none, and the
            // snapshot had zero or fewer of it. For example, snapshot 0 with inventory 1
            // qualifies, but snapshot 1 with inventory 2 does not.
            if (PlayerState.Instance.inventory.allCards[i].lvl == 1 && 
                PlayerState.Instance.inventory.allCards[i].amount > 0 && 
                PlayerState.Instance.inventory.allCards[i].myCard != PlayerState.PlayerInventory.Card.AllCards.gems && 
                PlayerState.Instance.inventory.allCards[i].myCard != PlayerState.PlayerInventory.Card.AllCards.none &&
                PlayerState.Instance.inventory.allCards[i].amount > myCard.amount &&
                myCard.amount <= 0)
            {
                // The snapshot entry is stored, not the inventory entry, and only its card type
                // and image are read later.
                newCards.Add(myCard);
            }
        }

        newCardsCount = newCards.Count;

        // Deck selections are cleared and deck buttons switched off on every call, before the
        // early return, even when nothing is new.
        if (DeckWindowController.Instance != null)
        {
            for (var i = 0; i < DeckWindowController.Instance.heroesCard.Count; i++)
            {
                DeckWindowController.Instance.heroesCard[i].UnselectedCard();
            }
        }

        if (DeckWindowController.Instance != null)
        {
            for (var i = 0; i < DeckWindowController.Instance.cardsInDeck.Count; i++)
            {
                DeckWindowController.Instance.cardsInDeck[i].ButtonOff();
            }
        }
        
        if (newCardsCount <= 0)
            return;
        
        // Refreshing the snapshot stops the same cards from being reported again next call.
        // newCards still holds the old entry objects, which stay usable after Clear.
        myCards.Clear();
        FillMyCards();
        
        FillUp();
        
        panelDefendersChecker.SetActive(true);
        panelArrows.SetActive(newCardsCount > 1);
    }

    private void FillMyCards()
    {
        for (var i = 0; i < PlayerState.Instance.inventory.allCards.Count; i++)
        {
            var card = PlayerState.Instance.inventory.allCards[i];
            if (card.myCard != PlayerState.PlayerInventory.Card.AllCards.gems && 
                card.myCard != PlayerState.PlayerInventory.Card.AllCards.none)
            {
                myCards.Add(new CheckCards
                {
                    amount = card.amount,
                    lvl = card.lvl,
                    myCard = card.myCard,
                    image = card.image
                });
            }
        }
    }

    /// <summary>
    /// Steps forward with wrap-around. With three new cards the index goes 0, 1, 2, then back to 0,
    /// because 2 is not &lt;= 1.
    /// </summary>
    private void Right()
    {
        if (currentIndex <= (newCardsCount - 2))
        {
            currentIndex += 1;
        }
        else
        {
            currentIndex = 0;
        }

        FillUp();
    }
    
    /// <summary>
    /// Steps back with wrap-around: from 0 it jumps to the last index, newCardsCount - 1.
    /// </summary>
    private void Left()
    {
        if (currentIndex > 0)
        {
            currentIndex -= 1;
        }
        else
        {
            currentIndex = (newCardsCount - 1);
        }

        FillUp();
    }

    private void FillUp()
    {
        // The title shows the one-based position over the total, such as the localized word
        // followed by 2/3.
        defendersTitle.text = DFTGames.Localization.LocalizeBase.GetLocalizedString("defenders") + " " + (currentIndex + 1) + "/" + newCardsCount;
        FillInformation (CardLevelController.Instance.MyStats(newCards[currentIndex].myCard),
            newCards[currentIndex].image);
    }

    private void FillInformation(OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> information, Sprite cardSprite)
    {
        // level indexes upgrades, areasSize and unspawnUpgrade, so each array needs an entry at
        // it. Below 11 the upgrade line shows the golden candy cost, and otherwise the max-level
        // text.
        var level = CardLevelController.Instance.GetHeroLevel(information.Item2.cardType);
        nameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(information.Item2.cardNameLocalizationKey);
        descriptionText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(information.Item2.cardDescriptionLocalizationKey);
        
        //Image
        cardImage.sprite = cardSprite;
        
        //Candies Upgrade
        candiesToUpgrade.text = level < 11 ? DFTGames.Localization.LocalizeBase.GetLocalizedString("upgrade") + ": " + CardLevelController.Instance.GoldenCandiesNeededToUpgradeThisCard(level) : DFTGames.Localization.LocalizeBase.GetLocalizedString("upgrade") + ": " + DFTGames.Localization.LocalizeBase.GetLocalizedString("maxLevel");

        if (_specialCardsDict.ContainsKey(information.Item2.cardType))
        {
            generalProperties.SetActive(false);
            specialProperties.SetActive(true);

            // Lion, Bear and Kangaroo show the area size at this level. Ringmaster shows 6 +
            // level, so level 2 gives 8. BeardedLady shows 1 + (level + 1) * 0.1, so level 2 gives
            // 1.3. TheFortuneTeller shows level + 1.
            var valueToParse = information.Item2.cardType == PlayerState.PlayerInventory.Card.AllCards.TheLion ||
                information.Item2.cardType == PlayerState.PlayerInventory.Card.AllCards.TheBear ||
                information.Item2.cardType == PlayerState.PlayerInventory.Card.AllCards.TheKangaroo ? information.Item1.areasSize[level].areaSize.ToString() :
                information.Item2.cardType == PlayerState.PlayerInventory.Card.AllCards.TheRingmaster ? (5 + (level + 1)).ToString() :
                information.Item2.cardType == PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady ? (1f + ((level + 1) * .1f)).ToString() :
                (level + 1).ToString();

            specialPropertie.text = string.Format(_specialCardsDict[information.Item2.cardType], valueToParse);
        }
        else
        {
            generalProperties.SetActive(true);
            specialProperties.SetActive(false);
            
            var upgrade = information.Item1.upgrades[level];
            attackTypeText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(information.Item2.attackTypeLocalizationKey);
            // Damage of zero or below is shown as a dash.
            damageText.text = upgrade.damage <= 0 ? "-" : upgrade.damage.ToString();
            attackCoolDown.text = upgrade.coolDown.ToString();
            rangeText.text = information.Item1.areasSize[level].areaSize.ToString();
            unspawnText.text = information.Item2.unspawnUpgrade[level].ToString();
        }
    }

    /// <summary>
    /// Each object is created fresh in FillMyCards, so later inventory changes don't alter the
    /// snapshot.
    /// </summary>
    [System.Serializable]
    public class CheckCards
    {
        public int amount;
        public int lvl;
        public PlayerState.PlayerInventory.Card.AllCards myCard;
        public Sprite image;
    }
}
