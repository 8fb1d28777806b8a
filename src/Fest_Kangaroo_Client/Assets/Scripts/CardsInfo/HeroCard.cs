/*
 * Drives one hero card in the deck window. Lifecycle methods refresh its level, name, locked or
 * owned look and upgrade button from PlayerState's inventory and CardLevelController. Clicks move
 * the card through three states: unselected, selected (enlarged, with upgrade, use and info
 * buttons shown) and info (stats panel filled, upgrade and use hidden). UpgradeCard pays, removes
 * the spent cards, raises the level and broadcasts through OpenBoosterEventDispacher. That
 * broadcast is what refreshes the LvlUpArrow and LvlUpGUI children.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HeroCard : MonoBehaviour
{
    public string cardName;
    public PlayerState.PlayerInventory.Card.AllCards type;
    public Sprite cardImageSprite;
    public float scaleOnSelect;
    public int cardLevel;
    public float cardAttack;
    public float cardCadency;
    public float cardRange;
    public int valueToUpgrade;
    public Text cardLevelText;
    public Text cardLevelText2;
    public Text cardUnspwanTime;
    public Text cardAtk;
    public Image cardImage;
    public Color dontHaveCardColor;
    public Color haveCardColor;
    public Text cardNameText;
    public Text LevelNumberToUnlockText;
    public Text LevelNumberToUnlockNumberText;
    public int levelToUnlockThisCard;
    public GameObject cardGlowImage;
    public Button cardUpgradeButton;
    public Image cardUpgradeButtonImage;
    public GameObject cardUseButton;
    public Button cardInformationButton;
    public GameObject progressBar;
    public Text cardUpgradeText;
    bool selected;
    public GeneralPreviewStats cardPreviewStatsPanel;
    public Button backFromStatPanel;
    public ParticleSystem particles;
    DeckWindowController deck;
    float normalScale;
    /// <summary>
    /// Stored by UpdateInformation and later passed to the stats panel in PreviewStatsCard. It
    /// stays at its default until UpdateInformation has been called.
    /// </summary>
    OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> _cardInformation;
    LvlUpArrow arrow;
    bool _isInInfo;

    public void UpdateInformation(OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> information)
    {
        _cardInformation = information;
    }

    /// <summary>
    /// True only when the owned card count allows an upgrade and the cost can also be paid.
    /// CanUpgradThisCard checks the count alone, so the upgrade button can be clickable while its
    /// image is tinted red.
    /// </summary>
    public bool CanBeUpdated
    {
        get
        {
            return CardLevelController.Instance.CanUpgradeThisCard(type, PlayerState.Instance.inventory.GetCardCount(type)) &&
                   CardLevelController.Instance.CanPayTheUpgrade(type);
        }
    }
    
    public bool CanUpgradThisCard
    {
        get
        {
            return CardLevelController.Instance.CanUpgradeThisCard(type, PlayerState.Instance.inventory.GetCardCount(type));
        }
    }
    
    void OnEnable()
    {
        cardLevelText.text = cardLevel.ToString();
        // Level 12 is treated as the cap. At level 12 the button is disabled even when enough
        // cards are owned.
        cardUpgradeButton.interactable = (CanUpgradThisCard && cardLevel < 12);
        // The button image is white when the upgrade is fully possible and red (255, 54, 0)
        // otherwise.
        cardUpgradeButtonImage.color = (CanBeUpdated && cardLevel < 12) ? Color.white : new Color(255/255f, 54/255f, 0/255f);
    }

    /// <summary>
    /// The order matters here. UnselectedCard needs arrow and normalScale, so both are assigned
    /// first. The level is then read from the inventory, replacing any serialized cardLevel.
    /// </summary>
    void Start()
    {
        deck = FindObjectOfType<DeckWindowController>();
        normalScale = transform.localScale.x;
        arrow = GetComponentInChildren<LvlUpArrow>();
        UnselectedCard();
        cardLevel = PlayerState.Instance.inventory.MyLvl(type);
        cardLevelText.text = cardLevel.ToString();
        cardNameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(cardName);
        LevelNumberToUnlockNumberText.text = LevelToUnlock.ToString();
    }

    public int LevelToUnlock
    {
        get
        {
            return PlayerState.Instance.inventory.GetLevelsNeededToUnlock(type);
        }
    }

    public bool HaveCard
    {
        get
        {
            return PlayerState.Instance.inventory.HaveThisCard(type);
        }
    }

    public bool CanPlayThisCard
    {
        get
        {
            return PlayerState.Instance.inventory.CanPlayThisCard(type);
        }
    }

    /// <summary>
    /// Acts only on owned cards that are not already selected, so repeated clicks do nothing.
    /// </summary>
    public void SelectCard()
    {
        if (PlayerState.Instance.inventory.HaveThisCard(type))
        {
            if (!selected)
            {
                selected = true;
                transform.localScale = new Vector3(scaleOnSelect, scaleOnSelect, scaleOnSelect);
                deck.PreviewCard(this);
                arrow.gameObject.SetActive(false);
                DeckWindowController.Instance.DeSelectAllCardsInDeck();
                cardGlowImage.SetActive(true);
                cardUpgradeButton.gameObject.SetActive(true);
                cardInformationButton.gameObject.SetActive(true);
                cardUpgradeButton.interactable = (CanUpgradThisCard && cardLevel < 12);
                cardUpgradeButtonImage.color = (CanBeUpdated && cardLevel < 12) ? Color.white : new Color(255 / 255f, 54 / 255f, 0 / 255f);
                cardUseButton.SetActive(true);
                // The cost lookup is given cardLevel - 1. For a level 3 card, 2 is passed.
                cardUpgradeText.text = CardLevelController.Instance.GoldenCandiesNeededToUpgradeThisCard(cardLevel - 1).ToString();
            }
        }
    }

    public Vector3 NormalScale()
    {
        return new Vector3(normalScale, normalScale, normalScale);
    }

    /// <summary>
    /// Reads damage and cooldown from the defender's upgrades array at the hero's current level
    /// index. It then swaps the selection buttons for the stats panel and sets _isInInfo, so
    /// BackFromInfo knows to restore them.
    /// </summary>
    public void PreviewStatsCard()
    {
        OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> information = CardLevelController.Instance.MyStats(type);
        int lv = CardLevelController.Instance.GetHeroLevel(information.Item2.cardType);
        cardAtk.text = information.Item1.upgrades[lv].damage.ToString();
        cardUnspwanTime.text = information.Item1.upgrades[lv].coolDown.ToString();
        deck.PreviewCard(this);
        cardGlowImage.SetActive(true);
        cardInformationButton.gameObject.SetActive(false);
        cardPreviewStatsPanel.FillInformation(_cardInformation, cardImage.sprite, this);
        cardUpgradeButton.gameObject.SetActive(false);
        cardUseButton.SetActive(false);
        _isInInfo = true;
    }
    public void BackFromInfo()
    {
        // Without this guard, a back press while not in info would show the selection buttons on
        // an unselected card.
        if (!_isInInfo) return;
        _isInInfo = false;
        cardGlowImage.SetActive(true);
        cardUseButton.SetActive(true);
        cardUpgradeButton.gameObject.SetActive(true);
        cardInformationButton.gameObject.SetActive(true);
    }

    public void UnselectedCard()
    {
        arrow.gameObject.SetActive(true);
        transform.localScale = new Vector3(normalScale, normalScale, normalScale);
        cardGlowImage.SetActive(false);
        cardUpgradeButton.gameObject.SetActive(false);
        cardUseButton.SetActive(false);
        cardInformationButton.gameObject.SetActive(false);
        selected = false;
    }

    /// <summary>
    /// Runs every frame. It re-localizes the name and toggles between the locked look (gray name,
    /// unlock level shown, no level or progress bar) and the owned look.
    /// </summary>
    void Update()
    {
        cardNameText.text = DFTGames.Localization.LocalizeBase.GetLocalizedString(cardName);
        if (!PlayerState.Instance.inventory.HaveThisCard(type))
        {
            cardLevelText2.gameObject.SetActive(false);
            cardLevelText.gameObject.SetActive(false);
            cardImage.color = dontHaveCardColor;
            progressBar.SetActive(false);
            LevelNumberToUnlockText.gameObject.SetActive(true);
            LevelNumberToUnlockNumberText.gameObject.SetActive(true);
            cardNameText.color = Color.gray;
        } else
        {
            cardLevelText2.gameObject.SetActive(true);
            cardLevelText.gameObject.SetActive(true);
            cardImage.color = haveCardColor;
            progressBar.SetActive(true);
            LevelNumberToUnlockText.gameObject.SetActive(false);
            LevelNumberToUnlockNumberText.gameObject.SetActive(false);
            cardNameText.color = Color.white;
        }
    }

    /// <summary>
    /// The upgrade does nothing unless the cost can be paid. It does not recheck the card count or
    /// the level cap.
    /// </summary>
    public void UpgradeCard()
    {
        if (CardLevelController.Instance.CanPayTheUpgrade(type))
        {
            cardLevel++;
            cardLevelText.text = cardLevel.ToString();
            cardUpgradeText.text = CardLevelController.Instance.GoldenCandiesNeededToUpgradeThisCard(cardLevel - 1).ToString();
            particles.GetComponent<ParticleSystem>().Play();
            // The cards needed are read before CardLevelController.UpgradeCard runs, so the
            // removal uses the pre-upgrade figure.
            int cardsToRemove = CardLevelController.Instance.CardsNeededToUpgradeThisCard(type);
            CardLevelController.Instance.UpgradeCard(type);
            PlayerState.Instance.inventory.RemoveCards(cardsToRemove, type);
            PlayerState.Instance.inventory.LvlUp(type);
            cardUpgradeButtonImage.color = (CanBeUpdated && cardLevel < 12) ? Color.white : new Color(255 / 255f, 54 / 255f, 0 / 255f);
            // Notifies every OpenBoosterListener, such as this card's arrow and counter, so they
            // recompute after the inventory changed.
            OpenBoosterEventDispacher.Instance.OpenBooster();
            cardUpgradeButton.interactable = (CanUpgradThisCard && cardLevel < 12);
        }
    }
}
