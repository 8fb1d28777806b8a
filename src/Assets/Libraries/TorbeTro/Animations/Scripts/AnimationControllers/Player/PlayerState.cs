/*
 * Holds the player's currencies, lives and card inventory as a scene singleton and mirrors each
 * change to Backend. Start registers the instance and two PlayerStateElement counters for golden
 * candy and gems. Load then waits on the login state before it creates the lives state and
 * requests cards and currency from Backend. Buy, pick-up and spend methods change a counter
 * locally first, then send both the new total and the signed change to Backend. Each counter
 * reports through a method that fires an Action<int> field, which other objects join through the
 * Subscribe and Unsubscribe pairs. The three power-up events fire only when their Player...Changed
 * methods are called from outside.
 */
using PlayFab.ClientModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerState : MonoBehaviour, TimeCounter.ITimeSource
{
    public List<PlayerInventory.Card.AllCards> initialDeck;
    public PlayerInventory inventory;
    public PlayerLivesState livesState;
    /// <summary>
    /// Set in Initialize, so Instance stays null until this component's Start has run.
    /// </summary>
    static PlayerState instance;

    /// <summary>
    /// Each of these delegates starts null; the ?.Invoke calls below make firing with no
    /// subscribers a no-op.
    /// </summary>
    private Action<int> playerLivesAmountChanged;
    private Action<int> playerGoldenCandyAmountChanged;
    private Action<int> playerGemsAmountChanged;
    private Action<int> playerLionPowerUpAmountChanged;
    private Action<int> playerRingmasterPowerUpAmountChanged;
    private Action<int> playerFortuneTellerPowerUpAmountChanged;

    /// <summary>
    /// Only GoldenCandy and Gems are added, so indexing with any other PlayerElements value throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<PlayerElements, PlayerStateElement> stateElements;

    public static PlayerState Instance { get { return instance; } }

    /// <summary>
    /// Both ITimeSource members read straight from Backend rather than from livesState.
    /// </summary>
    public float GetLastTime() => Backend.Instance.GetLastTime();
    public int GetLastLiveOnUnity() => Backend.Instance.GetLastLiveOnUnity();

    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        instance = this;

        stateElements = new Dictionary<PlayerElements, PlayerStateElement>();

        // The method groups are bound here, but each reads its event field at call time, so
        // subscribers added later are still reached. PlayerStateElement's constructor calls them
        // once with 0 straight away.
        stateElements.Add(PlayerElements.GoldenCandy, new PlayerStateElement(PlayerGoldenCandyAmountChanged, PlayerPrefsBackend.GOLDEN_CANDY));
        stateElements.Add(PlayerElements.Gems, new PlayerStateElement(PlayerGemsAmountChanged, PlayerPrefsBackend.GEMS));

        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        // The condition parses as (A && !logginFailed) ? resetCurrency : true, where A is "not
        // logged in, or checkRestorePFTOPP". For example, a player who is not logged in and whose
        // login has not failed waits until PlayFabLogin reports resetCurrency, while a failed
        // login passes at once.
        yield return new WaitUntil(() => (Backend.Instance.isLoggedIn == false || BackendChecker.Instance.checkRestorePFTOPP == true) && Backend.Instance.logginFailed == false ? PlayFabLogin.Instance.resetCurrency : true);

        // Until this line runs livesState is null: Update skips it, but GetPlayerLives, BuyLives
        // and the other lives methods would throw NullReferenceException.
        livesState = new PlayerLivesState(this);

        Backend.Instance.LoadCards(inventory, OnCardsLoaded, null);
        // Results arrive through the callbacks, which use SetNoLocal, so the loaded totals reach
        // subscribers without being written back to local storage.
        Backend.Instance.LoadCurrency(OnGoldenCandyInitialize, OnGemsInitialize, null); // load of golden candies y gema
    }

    public void OnGemsInitialize(int amount) => stateElements[PlayerElements.Gems].SetNoLocal(amount);
    public void OnGoldenCandyInitialize(int amount) => stateElements[PlayerElements.GoldenCandy].SetNoLocal(amount);

    private void OnCardsLoaded(PlayerInventory newInventory)
    {
        // Replaces the serialized inventory wholesale with the one Backend returns.
        inventory = newInventory;
    }

    void Update()
    {
        if (livesState == null)
            return;

        // Advances the lives timer every frame by Time.deltaTime once Load has created it.
        livesState.Update(Time.deltaTime);
    }

    public void SubscribeToLifeChanges(Action<int> method)
    {
        playerLivesAmountChanged += method;
    }

    public void UnsubscribeFromLifeChanges(Action<int> method)
    {
        playerLivesAmountChanged -= method;
    }

    public int GetPlayerLives()
    {
        return livesState.CurrentLives;
    }

    public bool PlayerHasMaxLives()
    {
        return livesState.PlayerHasMaxLives();
    }

    public void BuyLives(int amount)
    {
        livesState.BuyLives(amount);
    }

    public void MaxOutLives()
    {
        // The check keeps MaxOutLives from being called when lives are already full.
        if (!PlayerHasMaxLives())
            livesState.MaxOutLives();
    }

    public void PlayerLost()
    {
        livesState.PlayerLostALife();
    }

    public void PlayerLivesAmountChanged(int newAmount)
    {
        playerLivesAmountChanged?.Invoke(newAmount);

        // Listeners are told first, then the current time counter and life count are pushed to
        // Backend together.
        Backend.Instance.SetLastTimeAndLives(livesState.TimeCounter, livesState.CurrentLives);
    }

    void OnApplicationFocus(bool focus)
    {
        // Runs both when focus is gained and when it is lost, saving the timer each time; skipped
        // before Load has built livesState.
        if (livesState != null)
            PlayerPrefs.SetFloat(PlayerPrefsBackend.SAVE_TIME, livesState.TimeCounter);
    }

    void OnApplicationQuit()
    {
        if (livesState != null)
            PlayerPrefs.SetFloat(PlayerPrefsBackend.SAVE_TIME, livesState.TimeCounter);
    }

    public float GetTimeCounter()
    {
        return livesState.TimeCounter;
    }

    public int GetGoldenCandies()
    {
        return stateElements[PlayerElements.GoldenCandy].Amount;
    }

    public int GetGems()
    {
        return stateElements[PlayerElements.Gems].Amount;
    }

    public void BuyGoldenCandies(int amount)
    {
        // Local
        stateElements[PlayerElements.GoldenCandy].Add(amount);
        // Backend
        Backend.Instance.SetGoldenCandies(GetGoldenCandies());
        // Backend receives both the absolute total and the change; with the empty lambda and null
        // passed to AddCurrency, nothing here reacts to its outcome.
        Backend.Instance.AddCurrency(amount, PlayerPrefsBackend.GOLDEN_CANDY, () => { }, null);
    }

    public void BuyGems(int amount)
    {
        stateElements[PlayerElements.Gems].Add(amount);
        Backend.Instance.SetGems(GetGems());
        Backend.Instance.AddCurrency(amount, PlayerPrefsBackend.GEMS, () => { }, null);
    }

    public void PickedUpAGoldenCandy()
    {
        // Local
        stateElements[PlayerElements.GoldenCandy].Add(1);
        // Backend
        Backend.Instance.SetGoldenCandies(GetGoldenCandies());
        Backend.Instance.AddCurrency(1, PlayerPrefsBackend.GOLDEN_CANDY, () => { }, null); // add of golden candies

    }

    public void PickedUpAGem()
    {
        stateElements[PlayerElements.Gems].Add(1);
        Backend.Instance.SetGems(GetGems());
        Backend.Instance.AddCurrency(1, PlayerPrefsBackend.GEMS, () => { }, null);
    }

    // Spend golden candies
    public bool SpendGoldenCandies(int amount)
    {
        // Fails without touching any state when the balance is short: with 3 candies, asking for 5
        // returns false. Spend repeats the same check.
        if(!stateElements[PlayerElements.GoldenCandy].DoIHaveEnough(amount))
            return false;

        stateElements[PlayerElements.GoldenCandy].Spend(amount);
        Backend.Instance.SetGoldenCandies(GetGoldenCandies());
        // The change is negated, so spending 5 sends -5 while SetGoldenCandies gets the remaining
        // total.
        Backend.Instance.AddCurrency(-amount, PlayerPrefsBackend.GOLDEN_CANDY, () => { }, null);
        return true;
    }

    public bool SpendGems(int amount)
    {
        if (!stateElements[PlayerElements.Gems].DoIHaveEnough(amount))
            return false;

        stateElements[PlayerElements.Gems].Spend(amount);
        Backend.Instance.SetGems(GetGems());
        Backend.Instance.AddCurrency(-amount, PlayerPrefsBackend.GEMS, () => { }, null);
        return true;
    }

    public void SubscribeToGoldenCandyChanges(Action<int> method)
    {
        playerGoldenCandyAmountChanged += method;
    }

    public void UnsubscribeFromGoldenCandyChanges(Action<int> method)
    {
        playerGoldenCandyAmountChanged -= method;
    }

    public void SubscribeToGemsChanges(Action<int> method)
    {
        playerGemsAmountChanged += method;
    }

    public void UnsubscribeFromGemsChanges(Action<int> method)
    {
        playerGemsAmountChanged -= method;
    }

    public void PlayerGoldenCandyAmountChanged(int newAmount)
    {
        // Passed to the golden-candy PlayerStateElement as its change callback, so it fires on
        // every Add, Set, SetNoLocal and successful Spend.
        playerGoldenCandyAmountChanged?.Invoke(newAmount);
    }

    public void PlayerGemsAmountChanged(int newAmount)
    {
        playerGemsAmountChanged?.Invoke(newAmount);
    }

    public void SubscribeToLionPowerUpChanges(Action<int> method)
    {
        playerLionPowerUpAmountChanged += method;
    }

    public void UnsubscribeFromLionPowerUpChanges(Action<int> method)
    {
        playerLionPowerUpAmountChanged -= method;
    }

    public void PlayerLionPowerUpChanged(int newAmount)
    {
        playerLionPowerUpAmountChanged?.Invoke(newAmount);
    }

    public void SubscribeToRingmasterPowerUpChanges(Action<int> method)
    {
        playerRingmasterPowerUpAmountChanged += method;
    }

    public void UnsubscribeFromRingmasterPowerUpChanges(Action<int> method)
    {
        playerRingmasterPowerUpAmountChanged -= method;
    }

    public void PlayerRingmasterPowerUpChanged(int newAmount)
    {
        playerRingmasterPowerUpAmountChanged?.Invoke(newAmount);
    }

    public void SubscribeToFortuneTellerPowerUpChanges(Action<int> method)
    {
        playerFortuneTellerPowerUpAmountChanged += method;
    }

    public void UnsubscribeFromFortuneTellerPowerUpChanges(Action<int> method)
    {
        playerFortuneTellerPowerUpAmountChanged -= method;
    }

    public void PlayerFortuneTellerPowerUpChanged(int newAmount)
    {
        playerFortuneTellerPowerUpAmountChanged?.Invoke(newAmount);
    }

    public void BuyOneOfThis(PlayerElements element)
    {
        // Values other than GoldenCandy, Gems and Lives fall through to default and do nothing.
        switch (element)
        {
            case PlayerElements.GoldenCandy:
                BuyGoldenCandies(1);
                break;
            case PlayerElements.Gems:
                BuyGems(1);
                break;
            case PlayerElements.Lives:
                BuyLives(1);
                break;
            default:
                break;
        }
    }

    [System.Serializable]
    public class PlayerInventory
    {
        /// <summary>
        /// Every lookup below matches on Card.myCard with FirstOrDefault, so only the first entry
        /// of a duplicated type is ever read or changed.
        /// </summary>
        public List<Card> allCards;

        /// <summary>
        /// The card type must be in allCards: for a missing type FirstOrDefault returns null and
        /// the increment throws NullReferenceException. The raised level is reported to analytics
        /// under the enum name and sent to Backend.
        /// </summary>
        public void LvlUp(Card.AllCards cardType)
        {
            Card myCard = allCards.FirstOrDefault(card => card.myCard == cardType);

            myCard.lvl++;
            BackendGameAnalytics.GA_MostUpgradedCards(cardType.ToString());
            Backend.Instance.SetCardLevel(cardType, myCard.lvl, null, null);
        }

        /// <summary>
        /// Like LvlUp, this needs an entry for the type; only MyLvl, GetCardCount and
        /// GetLevelsNeededToUnlock tolerate a missing one.
        /// </summary>
        public bool HaveThisCard(Card.AllCards cardType)
        {
            return allCards.FirstOrDefault(card => card.myCard == cardType).haveThisCard;
        }

        public bool CanPlayThisCard(Card.AllCards cardType)
        {
            return allCards.FirstOrDefault(card => card.myCard == cardType).playableCard;
        }

        public void AddCards(int amount, Card.AllCards cardType)
        {
            Card myCard = allCards.FirstOrDefault(card => card.myCard == cardType);
            myCard.amount += amount;
            // haveThisCard follows the new count: 0 plus 3 gives 3 and true.
            myCard.haveThisCard = myCard.amount > 0;

            Backend.Instance.SetCardCount(cardType, myCard.amount, null, null);
        }


        public void RemoveCards(int amount, Card.AllCards cardType)
        {
            Card myCard = allCards.FirstOrDefault(card => card.myCard == cardType);
            myCard.amount -= amount;

            // Clamps at zero: 2 minus 5 gives -3 and is stored as 0, and Backend receives the
            // clamped value.
            myCard.amount = myCard.amount < 0 ? 0:myCard.amount;

            Backend.Instance.SetCardCount(cardType, myCard.amount, null, null);
        }

        public int MyLvl(Card.AllCards cardType)
        {
            Card myCard = allCards.FirstOrDefault(card => card.myCard == cardType);
            // A missing type falls back to a new Card that is not added to allCards, so the answer
            // is the field default: level 1 here, and 0 for the count and unlock level in the two
            // methods below.
            if (myCard == null)
                myCard = new Card(0, cardType);

            return myCard.lvl;
        }

        public int GetCardCount(Card.AllCards card)
        {
            Card myCard = allCards.FirstOrDefault(car => car.myCard == card);
            if (myCard == null)
                myCard = new Card(0, card);

            return myCard.amount;
        }

        public int GetLevelsNeededToUnlock(Card.AllCards cardType)
        {
            Card myCard = allCards.FirstOrDefault(card => card.myCard == cardType);
            if (myCard == null)
                myCard = new Card(0, cardType);

            return myCard.unlockedInLevel;
        }

        [System.Serializable]
        public class Card
        {
            /// <summary>
            /// These initializers also decide what the lookups report for a type not in the list,
            /// so changing them changes those fallbacks.
            /// </summary>
            public int lvl = 1;
            public int amount;
            public int amountToUpgrade = 1;

            public AllCards myCard;
            public Sprite image;
            public bool haveThisCard;
            public bool playableCard;
            public int unlockedInLevel;

            /// <summary>
            /// Only amount and type are set; lvl and amountToUpgrade keep their initializers and
            /// the other fields keep type defaults.
            /// </summary>
            public Card(int amount, AllCards type)
            {
                this.amount = amount;
                myCard = type;
            }

            /// <summary>
            /// LvlUp reports cards to analytics by ToString of these names, so renaming a member
            /// changes what is reported.
            /// </summary>
            public enum AllCards
            {
                none,
                TheBeardedLady,
                TheElephant,
                TheFireblower,
                TheFortuneTeller,
                TheJuggler,
                TheMagician,
                TheMime,
                TheMonkey,
                TheOldStrongman,
                TheRingmaster,
                TheContortionist,
                TheKangaroo,
                TheLion,
                TheBear,
                gems
            }
        }
    }
}

/// <summary>
/// Wraps one integer counter with a save key and a change callback; every change ends by calling
/// the callback with the new amount.
/// </summary>
public class PlayerStateElement
{

    protected int amount;
    protected Action<int> OnAmountChange;
    string SaveName;

    public PlayerStateElement(Action<int> OnAmountChange, string saveName)
    {
        this.OnAmountChange = OnAmountChange;
        SaveName = saveName;
        amount = 0;
        // Fires once with 0 during construction, so the callback must already be usable when the
        // element is built.
        OnAmountChange(amount);
    }

    public int Amount
    {
        get
        {
            return amount;
        }
    }


    public void Add(int addAmount)
    {
        amount += addAmount;
        // Add, Set and Spend save locally under SaveName before notifying; SetNoLocal differs only
        // by skipping this save.
        Backend.Instance.SaveLocal(SaveName, this.amount);
        OnAmountChange(amount);
    }

    public void Set(int newAmount)
    {
        amount = newAmount;
        Backend.Instance.SaveLocal(SaveName, this.amount);
        OnAmountChange(amount);
    }

    public void SetNoLocal(int newAmount)
    {
        amount = newAmount;
        OnAmountChange(amount);
    }

    /// <summary>
    /// The comparison is inclusive: with 5 on hand, asking for 5 returns true and Spend leaves 0.
    /// </summary>
    public bool DoIHaveEnough(int thisMuch)
    {
        return amount >= thisMuch;
    }

    /// <summary>
    /// Returns false and changes nothing when the amount is short; PlayerState checks first and
    /// ignores this result.
    /// </summary>
    public bool Spend(int spendAmount)
    {
        if (!DoIHaveEnough(spendAmount))
            return false;

        amount -= spendAmount;
        Backend.Instance.SaveLocal(SaveName, this.amount);
        OnAmountChange(amount);

        return true;
    }
}
