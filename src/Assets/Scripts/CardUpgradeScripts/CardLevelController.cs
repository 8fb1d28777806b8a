/*
 * Keeps, as a single persistent instance, the per-card upgrade tables and answers upgrade
 * questions for each card type. Loader waits for the backend login state to settle, then loads or
 * resets card progress. It builds _cardConverter, which pairs each card's defender info with its
 * CardsUpgrades entry, and finds the PlayerState on the GlobalManager object. The query methods
 * read the player's current card level from PlayerState and index the per-level arrays with level
 * minus one, so they depend on Loader having finished. Spending golden candies goes through
 * PayCandies, which checks the balance first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CardLevelController : MonoBehaviour
{

    [Header("[Properties]")]
    public GameObject secuencialFire;
    /// <summary>
    /// Every card type that Loader visits needs exactly one matching entry here, because First
    /// throws when no entry matches.
    /// </summary>
    public CardsUpgrades[] cardsUpgrades;
    public string cardName;


    [System.Serializable]
    public struct CardsUpgrades
    {
        public string cardNameLocalizationKey;
        public PlayerState.PlayerInventory.Card.AllCards cardType;
        public string cardDescriptionLocalizationKey;
        public string attackTypeLocalizationKey;

        /// <summary>
        /// Indexed by card level minus one in GetTimeLeft.
        /// </summary>
        public int[] unspawnUpgrade;

        public bool IsThisCard(PlayerState.PlayerInventory.Card.AllCards cardType)
        {
            return this.cardType == cardType;
        }
    }

    public int heroesMaxLevel = 12;

    /// <summary>
    /// Indexed by level minus one, so a card at level 3 reads index 2 and needs 10 copies to
    /// upgrade.
    /// </summary>
    public int[] cardsNeededToUpgrade = new int[] { 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000, 2000, 5000 };
    /// <summary>
    /// Uses the same level-minus-one index, so upgrading a level 1 card costs 50.
    /// </summary>
    public int[] goldenCandiesNeededToUpgrade = new int[] { 50, 150, 400, 1000 , 2000, 4000, 8000, 20000, 50000, 10000, -1 , -1 };

    #region instance
    public static CardLevelController Instance { get; private set; }

    private void Awake()
    {
        // The first instance becomes the singleton and survives scene loads. Any later instance
        // removes only this component and leaves its GameObject in place.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else Destroy(this);
    }
    #endregion

    //configuracion del juego
    [HideInInspector]
    UserHeroesInfo _heroesInfo;
    //informacion de progreso en cards del player
    UserCardProgressInfo _cardProgressInfo;
    PlayerState _playerState;

    private void OnEnable()
    {
        StartCoroutine(Loader());
    }

    IEnumerator Loader()
    {
        // Waits until the player is logged in with no restore check pending, or login has failed,
        // or resetCurrency is set.
        yield return new WaitUntil(() => !((Backend.Instance.isLoggedIn == false || BackendChecker.Instance.checkRestorePFTOPP) && !Backend.Instance.logginFailed) || PlayFabLogin.Instance.resetCurrency);

        // After a game reset, progress starts fresh and the flag is cleared so that later loads
        // read the saved progress.
        if (Backend.Instance.GetGameReset() == true)
        {
            _cardProgressInfo = new UserCardProgressInfo();
            Backend.Instance.SetGameReset(false);
        }

        else
            _cardProgressInfo = InfoContainer.Instance.LoadProgressInfo();

        _heroesInfo = InfoContainer.Instance.GetUserHeroesInfo();

        _cardConverter = new Dictionary<PlayerState.PlayerInventory.Card.AllCards, OwnTuple<DefenderInfos.DefendersInfo, CardsUpgrades>>();

        var defenderInfos = InfoContainer.Instance.GetDefendersInfo();

        var enumCards = System.Enum.GetValues(typeof(PlayerState.PlayerInventory.Card.AllCards)).Length;
        // Casting the loop index assumes the enum values run from 0 without gaps.
        for (int i = 0; i < enumCards; i++)
        {
            var cardType = (PlayerState.PlayerInventory.Card.AllCards)i;

            // none and gems have no upgrade data, so they get no entry and queries for them find
            // nothing.
            if (cardType == PlayerState.PlayerInventory.Card.AllCards.none || cardType == PlayerState.PlayerInventory.Card.AllCards.gems) continue;

            // Defender info is looked up by the enum value's name.
            _cardConverter[cardType] = OwnTuple.Create(defenderInfos[cardType.ToString()], cardsUpgrades.First(x => x.IsThisCard(cardType)));
        }

        _playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
    }

    IEnumerator TimeToGetCards()
    {
        yield return new WaitForSeconds(6);
    }

    Dictionary<PlayerState.PlayerInventory.Card.AllCards, OwnTuple<DefenderInfos.DefendersInfo, CardsUpgrades>> _cardConverter;

    /// <summary>
    /// me informa las caracteristicas y mejoras de la carta que le pido
    /// </summary>
    public OwnTuple<DefenderInfos.DefendersInfo, CardsUpgrades> MyStats(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        if (!_cardConverter.ContainsKey(myCard)) return null;

        return _cardConverter[myCard];
    }

    /// <summary>
    /// me informa las cartas que necesito para pasar de nivel
    /// </summary>
    public int CardsNeededToUpgradeThisCard(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        var myLevel = _playerState.inventory.MyLvl(myCard) - 1;

        // A level 12 card gives index 11, which reaches heroesMaxLevel - 1, so -1 signals that no
        // further upgrade exists. Unknown cards also return -1.
        if (!_cardConverter.ContainsKey(myCard) || myLevel >= heroesMaxLevel - 1) return -1;

        return cardsNeededToUpgrade[myLevel];
    }

    public int GoldenCandiesNeededToUpgradeThisCard(int level) {
        return goldenCandiesNeededToUpgrade[level];
    }

    /// <summary>
    /// me informa si puedo realizar el upgrade de esta carta
    /// </summary>
    public bool CanUpgradeThisCard(PlayerState.PlayerInventory.Card.AllCards myCard, float cardsCopies)
    {
        var myLevel = _playerState.inventory.MyLvl(myCard) - 1;

        if (!_cardConverter.ContainsKey(myCard)) return false;

        // The level check runs first, so the array is only indexed when the level is below
        // heroesMaxLevel.
        return myLevel < heroesMaxLevel && cardsCopies >= cardsNeededToUpgrade[myLevel];
    }
    public bool CanPayTheUpgrade(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        // Uses the same level-minus-one index that UpgradeCard passes to PayCandies.
        return _playerState.GetGoldenCandies() >= goldenCandiesNeededToUpgrade[_playerState.inventory.MyLvl(myCard) - 1];
    }

    /// <summary>
    /// realiza el upgrade de la carta de manera interna
    /// </summary>
    public void UpgradeCard(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        // An unknown card is logged as an error and nothing is charged.
        if (!_cardConverter.ContainsKey(myCard))
        {
            Debug.LogError("falta configurar el card converter en CardLevelController para realizar esta accion");
            return;
        }

        var myLevel = _playerState.inventory.MyLvl(myCard) - 1;

        var neededCards = cardsNeededToUpgrade[myLevel];

        if ((myLevel - 1) >= heroesMaxLevel) return;

        PayCandies(myCard, myLevel);
    }

    public void PayCandies(PlayerState.PlayerInventory.Card.AllCards myCard, int level)
    {
        // When the balance is short, nothing is spent and no error is raised.
        if (_playerState.GetGoldenCandies() >= goldenCandiesNeededToUpgrade[level])
        {
            _playerState.SpendGoldenCandies(goldenCandiesNeededToUpgrade[level]);
        }
    }

    public int GetCostToBuy(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        // The cost comes from the defender's upgrade list at the card's current level minus one.
        return _cardConverter[myCard].Item1.upgrades[_playerState.inventory.MyLvl(myCard) - 1].costToBuy;
    }

    public string GetCardName(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        return _cardConverter[myCard].Item1.name;
    }

    public int GetHeroLevel(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        return _playerState.inventory.MyLvl(myCard) - 1;
    }

    public float GetTimeLeft(PlayerState.PlayerInventory.Card.AllCards myCard)
    {
        // The int entry for the current level is returned as a float.
        return _cardConverter[myCard].Item2.unspawnUpgrade[_playerState.inventory.MyLvl(myCard) - 1];
    }
}
