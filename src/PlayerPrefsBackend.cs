/*
 * Stores the player's save data in Unity PlayerPrefs under fixed string keys: map progress, card
 * levels and counts, the five-card deck, currencies, life and roulette timers, and flags for
 * one-time tutorials and events. Reset wipes every key and writes a starting profile. Getters
 * supply a fallback when a key is absent, so a fresh install reads sensible values before anything
 * is written. Most setters flush to disk at once, but SetCard, SetGameReset, SetRouletteAttemps,
 * the currency setters, SetNoADS and SetRewardedPanel only write in memory and rely on a later
 * PlayerPrefs.Save.
 */
using System.Collections.Generic;
using UnityEngine;
using static PlayerState.PlayerInventory;
using System.Linq;
using System;

public class PlayerPrefsBackend {
    //Save
    public static readonly string CARD_LEVEL = "Lvl";
    /// <summary>
    /// Card keys are the enum name followed by a suffix, so TheLion is stored under "TheLionLvl"
    /// and "TheLionCount".
    /// </summary>
    public static readonly string CARD_COUNT = "Count";
    /// <summary>
    /// Stored per map as this key, an underscore and the map type name, holding that map's unlocked
    /// value.
    /// </summary>
    static readonly string LVLS_UNLOCKED = "lvls_Unlocked";
    static readonly string GAME_RESET = "GameReset";
    /// <summary>
    /// Stage score keys are this prefix, an underscore, the map type name and the stage index with
    /// no separator between the last two.
    /// </summary>
    static readonly string LVL = "lvl";
    public static readonly string GOLDEN_CANDY = "GoldenCandy";
    public static readonly string GEMS = "Gems";
    /// <summary>
    /// Each slot holds the integer value of a Card.AllCards member, read back in slot order by
    /// LoadLastDeck.
    /// </summary>
    static readonly string CARD_SLOT_1 = "CardSlot1";
    static readonly string CARD_SLOT_2 = "CardSlot2";
    static readonly string CARD_SLOT_3 = "CardSlot3";
    static readonly string CARD_SLOT_4 = "CardSlot4";
    static readonly string CARD_SLOT_5 = "CardSlot5";
    static readonly string TUTORIAL_OPEN_BOOSTER = "OpenBoosterTuTorialPlayed";
    static readonly string TUTORIAL_DECK_SCREEN = "TutorialDeckScreen";
    static readonly string TUTORIAL_ENVELOPES = "TutorialEnvelopes";
    static readonly string TUTORIAL_INITIAL_VIDEO = "initialVideo";
    /// <summary>
    /// Written together with SAVE_LIVES by SetLastTimeAndLives; their getters return -1 when the
    /// key is absent.
    /// </summary>
    public static readonly string SAVE_TIME = "LastTimeOnUnity";
    static readonly string SAVE_LIVES = "LastLiveOnUnity";
    static readonly string ROULETTE_ATTEMPS = "roulette_attemps";
    static readonly string ROULETTE_CURRENT_ATTEMPS = "roulette_current_attemps";
    static readonly string LAST_DATE_TIME = "last_dateTime";
    static readonly string LAST_ADS_DATE_TIME = "last_ads_dateTime";
    static readonly string LAST_ROULETTE_DATE_TIME = "last_roulette_dateTime";
    static readonly string SHOW_THANKS = "alreadyShowed";
    static readonly string HALLOWEEN_REWARDPANEL = "HalloweenRewardPanel";
    static readonly string HALLOWEEN_START = "HalloweenStart";
    static readonly string HALLOWEEN_FINISH = "HalloweenFinish";
    static readonly string ENVELOPEADMOBCOUNT = "Admob_EnvelopeCount";
    static readonly string FIRSTUPGRADETUTORIAL = "First_Upgrade_Tutorial";
    static readonly string FASTFOWARDTUTORIAL = "FastFoward_Tutorial";
    static readonly string ALERT_TIME_TUTORIAL = "Alert_Time_Tutorial";
    static readonly string ALERT_DEFENDER_TUTORIAL = "Alert_Defender_Tutorial";
    static readonly string HAND_TUTORIAL = "Hand_Tutorial";
    static readonly string NOADS = "NO_ADS";
    static readonly string FIRSTONELIVE = "FirstOneLive";
    static readonly string COMICTRIPLEVELTWO = "ComicTripLevelTwo";
    static readonly string TUTORIAL_HAND_SPINNINGWHEEL = "HandSpinningWheel";

    public void TestProgressInfo() {
    }

    public void Reset() {
        SetHalloweenStart(true);
        SetHalloweenFinish(1);
        SetAdmobEnvelopeCount(0);
        SetNoADS(0);
        SetRewardedPanel(1);
        SetLastTimeAndLives(-1f, -1);
        SetFirstUpgradeTutorial(0);
        SetFastFowardTutorial(1);
        SetAlertDefenderTutorial(1);
        SetAlertTimeTutorial(1);
        SetFirstOneLive(1);
        SetComicTripLevelTwo(1);
        SetTutorialHandSpinningWheel(1);

        // Every key goes here, so after Reset any value not rewritten below reads back as its
        // getter's fallback.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        // Seeds the life timer with 1800 and one life.
        SetLastTimeAndLives(1800f, 1);
        // Casting each index back to the enum assumes the map type values run from 0 to count
        // minus 1 without gaps; SaveProgress and both progress getters loop the same way.
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++) {
            ProgressMapManager.ProgresMapSelectorType item = (ProgressMapManager.ProgresMapSelectorType)i;
            PlayerPrefs.SetInt(LVLS_UNLOCKED + "_" + item.ToString(), 1);
            // The map's static data from "Data/" supplies the stage count, so every stage of every
            // map gets a score key of 0 and each map starts with an unlocked value of 1.
            ProgressMapInfos.ProgressMapInfo _map = InfoContainer.LoadStaticDictionary<ProgressMapInfos.ProgressMapInfo>(new string[] { item.ToString() }, "Data/")[item.ToString()];
            for (int j = 0; j < _map.stagePlatformsList.Count; j++) {
                PlayerPrefs.SetInt(LVL + "_" + item.ToString() + j.ToString(), 0);
            }
        }

        // The first five cards start owned with a count of 1. The rest get level 1 and count 0,
        // which LoadCards reads as not owned.
        SetCard(Card.AllCards.TheElephant, 1, 1);
        SetCard(Card.AllCards.TheFireblower, 1, 1);
        SetCard(Card.AllCards.TheJuggler, 1, 1);
        SetCard(Card.AllCards.TheMagician, 1, 1);
        SetCard(Card.AllCards.TheMime, 1, 1);
        SetCard(Card.AllCards.TheFortuneTeller, 1, 0);
        SetCard(Card.AllCards.TheBeardedLady, 1, 0);
        SetCard(Card.AllCards.TheLion, 1, 0);
        SetCard(Card.AllCards.TheMonkey, 1, 0);
        SetCard(Card.AllCards.TheRingmaster, 1, 0);
        SetCard(Card.AllCards.TheOldStrongman, 1, 0);
        SetCard(Card.AllCards.TheKangaroo, 1, 0);
        SetCard(Card.AllCards.TheBear, 1, 0);
        SetCard(Card.AllCards.TheContortionist, 1, 0);

        // These match the fallbacks in GetGoldenCandies and GetGems, so a reset profile and a
        // never-saved one show the same currencies.
        PlayerPrefs.SetInt(GOLDEN_CANDY, 500);
        PlayerPrefs.SetInt(GEMS, 70);
        PlayerPrefs.SetInt(CARD_SLOT_1, (int)Card.AllCards.TheElephant);
        PlayerPrefs.SetInt(CARD_SLOT_2, (int)Card.AllCards.TheLion);
        PlayerPrefs.SetInt(CARD_SLOT_3, (int)Card.AllCards.TheRingmaster);
        PlayerPrefs.SetInt(CARD_SLOT_4, (int)Card.AllCards.TheMonkey);
        PlayerPrefs.SetInt(CARD_SLOT_5, (int)Card.AllCards.TheFireblower);
        // For these four tutorials, 0 means still to be shown; see the Is...Available getters
        // below.
        PlayerPrefs.SetInt(TUTORIAL_OPEN_BOOSTER, 0);
        PlayerPrefs.SetInt(TUTORIAL_DECK_SCREEN, 0);
        PlayerPrefs.SetInt(TUTORIAL_ENVELOPES, 0);
        PlayerPrefs.SetInt(TUTORIAL_INITIAL_VIDEO, 0);
        // Gives GetGameReset a stored value of 1, so it reports true.
        SetGameReset(1);
        // Replaces the in-memory card progress record with a new empty one, then flushes all of
        // the writes above, including those made through setters that don't save.
        InfoContainer.Instance.EditUserCardProgressInfo(new UserCardProgressInfo());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike SetCardLevel and SetCardCount, this only writes in memory, which is why Reset can
    /// call it many times and save once at the end.
    /// </summary>
    public void SetCard(Card.AllCards card, int lvl, int count) {
        PlayerPrefs.SetInt(card.ToString() + CARD_LEVEL, lvl);
        PlayerPrefs.SetInt(card.ToString() + CARD_COUNT, count);
    }

    public bool GetGameReset() {
        // Any nonzero value, or a missing key, counts as true.
        return PlayerPrefs.GetInt(GAME_RESET, 1) != 0;
    }

    public void SetGameReset(int value) {
        PlayerPrefs.SetInt(GAME_RESET, value);
    }

    /// <summary>
    /// -1 is the value when nothing has been stored; GetLastLiveOnUnity and both roulette getters
    /// follow the same rule.
    /// </summary>
    public float GetLastTime() {
        if (PlayerPrefs.HasKey(SAVE_TIME)) {
            return PlayerPrefs.GetFloat(SAVE_TIME);
        }
        return -1;
    }

    public int GetLastLiveOnUnity() {
        if (PlayerPrefs.HasKey(SAVE_LIVES)) {
            return PlayerPrefs.GetInt(SAVE_LIVES);
        }

        return -1;
    }

    public int GetRouletteAttemps() {
        if (PlayerPrefs.HasKey(ROULETTE_ATTEMPS)) {
            return PlayerPrefs.GetInt(ROULETTE_ATTEMPS);
        }

        return -1;
    }

    public void SetRouletteAttemps(int value) {
        PlayerPrefs.SetInt(ROULETTE_ATTEMPS, value);
    }

    public int GetRouletteCurrentAttemps() {
        if (PlayerPrefs.HasKey(ROULETTE_CURRENT_ATTEMPS)) {
            return PlayerPrefs.GetInt(ROULETTE_CURRENT_ATTEMPS);
        }

        return -1;
    }

    public void SetRouletteCurrentAttemps(int value) {
        PlayerPrefs.SetInt(ROULETTE_CURRENT_ATTEMPS, value);
    }

    /// <summary>
    /// Saves at once so the time and the lives stay paired on disk.
    /// </summary>
    public void SetLastTimeAndLives(float time, int lives) {
        PlayerPrefs.SetFloat(SAVE_TIME, time);
        PlayerPrefs.SetInt(SAVE_LIVES, lives);
        PlayerPrefs.Save();
    }

    #region ProgressData
    /// <summary>
    /// Both dictionaries need an entry for every map type, or the indexer throws
    /// KeyNotFoundException. Only indexes present in a score list are written, so if the list is
    /// shorter than before, the keys for the higher stages keep their old values.
    /// </summary>
    public void SaveProgress(Dictionary<ProgressMapManager.ProgresMapSelectorType, int> dictUnblocked, Dictionary<ProgressMapManager.ProgresMapSelectorType, List<int>> dictLevelScore) {
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++) {
            ProgressMapManager.ProgresMapSelectorType item = (ProgressMapManager.ProgresMapSelectorType)i;
            PlayerPrefs.SetInt(LVLS_UNLOCKED + "_" + item.ToString(), dictUnblocked[item]);
            for (int j = 0; j < dictLevelScore[item].Count; j++) {
                PlayerPrefs.SetInt(LVL + "_" + item.ToString() + j.ToString(), dictLevelScore[item][j]);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Calls onResult once per map type, in enum order, with one score per stage of that map's
    /// static data. A stage with no stored key reads as -1; after Reset it reads 0. A new list is
    /// made for each map, so each array holds only that map's scores.
    /// </summary>
    public void GetLevelsScore(Action<ProgressMapManager.ProgresMapSelectorType, int[]> onResult) {
        List<int> lvls = new List<int>();
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++) {
            ProgressMapManager.ProgresMapSelectorType item = (ProgressMapManager.ProgresMapSelectorType)i;
            ProgressMapInfos.ProgressMapInfo _map = InfoContainer.LoadStaticDictionary<ProgressMapInfos.ProgressMapInfo>(new string[] { item.ToString() }, "Data/")[item.ToString()];
            for (int j = 0; j < _map.stagePlatformsList.Count; j++) {
                lvls.Add(PlayerPrefs.GetInt(LVL + "_" + item.ToString() + j.ToString(), -1));
            }
            onResult.Invoke(item, lvls.ToArray());
            lvls = new List<int>();
        }
    }

    /// <summary>
    /// A map with no stored value reports 1 as its unlocked value.
    /// </summary>
    public void GetLevelsUnblocked(Action<ProgressMapManager.ProgresMapSelectorType, int> onResult) {
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++) {
            ProgressMapManager.ProgresMapSelectorType item = (ProgressMapManager.ProgresMapSelectorType)i;
            int unblocked = PlayerPrefs.GetInt(LVLS_UNLOCKED + "_" + item.ToString(), 1);
            onResult.Invoke(item, unblocked);
        }
    }
    #endregion

    #region Cards

    /// <summary>
    /// Saves immediately, as SetCardCount does.
    /// </summary>
    public void SetCardLevel(Card.AllCards card, int level) {
        PlayerPrefs.SetInt(card.ToString() + CARD_LEVEL, level);
        PlayerPrefs.Save();

    }

    public void SetCardCount(Card.AllCards card, int count) {
        PlayerPrefs.SetInt(card.ToString() + CARD_COUNT, count);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Always returns five entries. A slot that was never saved reads as the enum member whose
    /// value is 0.
    /// </summary>
    public List<Card.AllCards> LoadLastDeck() {
        return new List<Card.AllCards>() {
                (Card.AllCards)PlayerPrefs.GetInt(CARD_SLOT_1, 0),
                (Card.AllCards)PlayerPrefs.GetInt(CARD_SLOT_2, 0),
                (Card.AllCards)PlayerPrefs.GetInt(CARD_SLOT_3, 0),
                (Card.AllCards)PlayerPrefs.GetInt(CARD_SLOT_4, 0),
                (Card.AllCards)PlayerPrefs.GetInt(CARD_SLOT_5, 0)};
    }

    /// <summary>
    /// The deck needs at least five entries, or the indexer throws ArgumentOutOfRangeException;
    /// entries after the fifth are ignored.
    /// </summary>
    public void SaveDeck(List<Card.AllCards> deck) {
        PlayerPrefs.SetInt(CARD_SLOT_1, (int)deck[0]);
        PlayerPrefs.SetInt(CARD_SLOT_2, (int)deck[1]);
        PlayerPrefs.SetInt(CARD_SLOT_3, (int)deck[2]);
        PlayerPrefs.SetInt(CARD_SLOT_4, (int)deck[3]);
        PlayerPrefs.SetInt(CARD_SLOT_5, (int)deck[4]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Changes the given inventory's entries in place and returns the same object. A card with no
    /// stored count defaults to 1 if PlayerState.Instance.initialDeck contains it, otherwise 0.
    /// Ownership comes from either value, so a count of 0 at level 2 still gives haveThisCard true.
    /// </summary>
    public PlayerState.PlayerInventory LoadCards(PlayerState.PlayerInventory inventory) {
        foreach (var allCard in inventory.allCards) {
            allCard.amount = PlayerPrefs.GetInt(allCard.myCard.ToString() + CARD_COUNT, PlayerState.Instance.initialDeck.Contains(allCard.myCard) ? 1 : 0);
            allCard.lvl = PlayerPrefs.GetInt(allCard.myCard.ToString() + CARD_LEVEL, 1);
            allCard.haveThisCard = allCard.amount > 0 || allCard.lvl > 1;
        }
        return inventory;
    }

    /// <summary>
    /// Builds one record per card enum value from 0 up, skipping none and gems, with the same
    /// fallbacks as the inventory overload above.
    /// </summary>
    public List<PlayFabLogin.CardsLevelData.CardLevelData> LoadCards() {
        List<PlayFabLogin.CardsLevelData.CardLevelData> cardList = new List<PlayFabLogin.CardsLevelData.CardLevelData>();
        int length = Enum.GetValues(typeof(Card.AllCards)).Length;
        for (int i = 0; i < length; i++) {
            Card.AllCards card = (Card.AllCards)i;
            if (card == Card.AllCards.none || card == Card.AllCards.gems) {
                continue;
            }
            cardList.Add(new PlayFabLogin.CardsLevelData.CardLevelData() {
                amount = PlayerPrefs.GetInt(card.ToString() + CARD_COUNT, PlayerState.Instance.initialDeck.Contains(card) ? 1 : 0),
                level = PlayerPrefs.GetInt(card.ToString() + CARD_LEVEL, 1),
                name = card.ToString()
            });
        }

        return cardList;
    }

    #endregion

    #region Resources

    /// <summary>
    /// The fallbacks are 500 candies and 70 gems.
    /// </summary>
    public int GetGoldenCandies() {
        return PlayerPrefs.GetInt(GOLDEN_CANDY, 500);
    }

    public int GetGems() {
        return PlayerPrefs.GetInt(GEMS, 70);
    }

    /// <summary>
    /// Neither currency setter saves; the write persists only once some later call runs
    /// PlayerPrefs.Save.
    /// </summary>
    public void SetGoldenCandies(int candies) {
        PlayerPrefs.SetInt(GOLDEN_CANDY, candies);
    }

    public void SetGems(int gems) {
        PlayerPrefs.SetInt(GEMS, gems);
    }
    #endregion

    #region Save Int
    /// <summary>
    /// Writes under any caller-supplied key and saves at once, for example with the public
    /// CARD_COUNT or GEMS names.
    /// </summary>
    public void SaveInt(string name, int amount) {
        PlayerPrefs.SetInt(name, amount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The three date strings are stored exactly as passed; nothing here parses or checks them.
    /// </summary>
    public void SetLastDateTime(string value) {
        PlayerPrefs.SetString(LAST_DATE_TIME, value);
        PlayerPrefs.Save();
    }

    public string GetLastDateTime() {
        return PlayerPrefs.GetString(LAST_DATE_TIME, "");
    }

    public void SetLastADSDateTime(string value) {
        PlayerPrefs.SetString(LAST_ADS_DATE_TIME, value);
        PlayerPrefs.Save();
    }

    public string GetLastADSDateTime() {
        return PlayerPrefs.GetString(LAST_ADS_DATE_TIME, "");
    }

    public void SetLastRouletteDateTime(string value) {
        PlayerPrefs.SetString(LAST_ROULETTE_DATE_TIME, value);
        PlayerPrefs.Save();
    }

    public string GetLastRouletteDateTime() {
        return PlayerPrefs.GetString(LAST_ROULETTE_DATE_TIME, "");
    }

    public void SetShowThanks(int value) {
        PlayerPrefs.SetInt(SHOW_THANKS, value);
        PlayerPrefs.Save();
    }

    public int GetShowThanks() {
        return PlayerPrefs.GetInt(SHOW_THANKS, 0);
    }

    public void SetAdmobEnvelopeCount(int value) {
        PlayerPrefs.SetInt(ENVELOPEADMOBCOUNT, value);
        PlayerPrefs.Save();
    }

    public int GetAdmobEnvelopeCount() {
        return PlayerPrefs.GetInt(ENVELOPEADMOBCOUNT, 0);
    }

    /// <summary>
    /// Any nonzero value is stored as 1, so GetNoADS only ever returns 0 or 1 unless the key is
    /// written some other way. This setter does not save.
    /// </summary>
    public void SetNoADS(int value) {
        PlayerPrefs.SetInt(NOADS, value == 0 ? 0 : 1);
    }

    public int GetNoADS() {
        return PlayerPrefs.GetInt(NOADS, 0);
    }

    /// <summary>
    /// Does not save; the getter falls back to 1.
    /// </summary>
    public void SetRewardedPanel(int value) {
        PlayerPrefs.SetInt(HALLOWEEN_REWARDPANEL, value);
    }

    public int GetRewardedPanel() {
        return PlayerPrefs.GetInt(HALLOWEEN_REWARDPANEL, 1);
    }
    #endregion

    #region IsFirstTime
    /// <summary>
    /// Only a stored value of exactly 1, or a missing key, counts as available; for example, a
    /// stored 2 reads as unavailable.
    /// </summary>
    public bool IsHalloweenStartAvailable() {
        return PlayerPrefs.GetInt(HALLOWEEN_START, 1) == 1;
    }

    public bool IsHalloweenFinishAvailable() {
        return PlayerPrefs.GetInt(HALLOWEEN_FINISH, 1) == 1;
    }

    /// <summary>
    /// Uses inverted encoding: 0 or a missing key means available, and the setter writes 1 when
    /// available is false.
    /// </summary>
    public bool IsInitialVideoAvailable() {
        return PlayerPrefs.GetInt(TUTORIAL_INITIAL_VIDEO, 0) == 0;
    }

    public void SetInitialVideoAvailable(bool available) {
        PlayerPrefs.SetInt(TUTORIAL_INITIAL_VIDEO, !available ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool IsTutorialEvelopesAvailable() {
        return PlayerPrefs.GetInt(TUTORIAL_ENVELOPES, 0) == 0;
    }

    /// <summary>
    /// With no argument, this and the two setters after it mark their tutorial as done by storing
    /// 1.
    /// </summary>
    public void SetTutorialEnvelopes(bool available = false) {
        PlayerPrefs.SetInt(TUTORIAL_ENVELOPES, !available ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool IsTutorialDeckScreenAvailable() {
        return PlayerPrefs.GetInt(TUTORIAL_DECK_SCREEN, 0) == 0;
    }

    public void SetTutorialDeckScreen(bool available = false) {
        PlayerPrefs.SetInt(TUTORIAL_DECK_SCREEN, !available ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool IsTutorialBoosterAvailable() {
        return PlayerPrefs.GetInt(TUTORIAL_OPEN_BOOSTER, 0) == 0;
    }

    public void SetTutorialBooster(bool available = false) {
        PlayerPrefs.SetInt(TUTORIAL_OPEN_BOOSTER, !available ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike the tutorial setters above, true stores 1, matching IsHalloweenStartAvailable's check
    /// for 1.
    /// </summary>
    public void SetHalloweenStart(bool available = false) {
        PlayerPrefs.SetInt(HALLOWEEN_START, available ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetHalloweenFinish(int value) {
        PlayerPrefs.SetInt(HALLOWEEN_FINISH, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// This flag counts 0 or a missing key as available, while the flags from FastFoward onward
    /// count 1 as available, so the value passed must follow each flag's own convention.
    /// </summary>
    public void SetFirstUpgradeTutorial(int value) {
        PlayerPrefs.SetInt(FIRSTUPGRADETUTORIAL, value);
        PlayerPrefs.Save();
    }

    public bool IsFirstUpgradeTutorialAvailable() {
        return PlayerPrefs.GetInt(FIRSTUPGRADETUTORIAL, 0) == 0;
    }

    public void SetFastFowardTutorial(int value) {
        PlayerPrefs.SetInt(FASTFOWARDTUTORIAL, value);
        PlayerPrefs.Save();
    }

    public bool IsFastFowardTutorialAvailable() {
        return PlayerPrefs.GetInt(FASTFOWARDTUTORIAL, 1) == 1;
    }

    public void SetAlertTimeTutorial(int value) {
        PlayerPrefs.SetInt(ALERT_TIME_TUTORIAL, value);
        PlayerPrefs.Save();
    }

    public bool IsAlertTimeTutorialAvailable() {
        return PlayerPrefs.GetInt(ALERT_TIME_TUTORIAL, 1) == 1;
    }

    public void SetAlertDefenderTutorial(int value) {
        PlayerPrefs.SetInt(ALERT_DEFENDER_TUTORIAL, value);
        PlayerPrefs.Save();
    }

    public bool IsAlertDefenderAvailable() {
        return PlayerPrefs.GetInt(ALERT_DEFENDER_TUTORIAL, 1) == 1;
    }

    /// <summary>
    /// The setter stores the raw value; IsHandAvailable reports true only for 1 or a missing key.
    /// </summary>
    public void SetHandTutorial(int value) {
        PlayerPrefs.SetInt(HAND_TUTORIAL, value);
        PlayerPrefs.Save();
    }

    public bool IsHandAvailable() {
        return PlayerPrefs.GetInt(HAND_TUTORIAL, 1) == 1;
    }

    /// <summary>
    /// Stored as given and saved at once. IsFirstOneLive reports true only for a stored 1 or a
    /// missing key.
    /// </summary>
    public void SetFirstOneLive(int value) {
        PlayerPrefs.SetInt(FIRSTONELIVE, value);
        PlayerPrefs.Save();
    }

    public bool IsFirstOneLive() {
        return PlayerPrefs.GetInt(FIRSTONELIVE, 1) == 1;
    }

    /// <summary>
    /// Passing any value other than 1 makes IsComicTripLevelTwoAvailable report false from then on.
    /// </summary>
    public void SetComicTripLevelTwo(int value) {
        PlayerPrefs.SetInt(COMICTRIPLEVELTWO, value);
        PlayerPrefs.Save();
    }

    public bool IsComicTripLevelTwoAvailable() {
        return PlayerPrefs.GetInt(COMICTRIPLEVELTWO, 1) == 1;
    }

    /// <summary>
    /// Saves immediately. A missing key counts as available, so the spinning-wheel hand shows until
    /// some value other than 1 is stored.
    /// </summary>
    public void SetTutorialHandSpinningWheel(int value) {
        PlayerPrefs.SetInt(TUTORIAL_HAND_SPINNINGWHEEL, value);
        PlayerPrefs.Save();
    }

    public bool IsTutorialHandSpinningWheelAvailable() {
        return PlayerPrefs.GetInt(TUTORIAL_HAND_SPINNINGWHEEL, 1) == 1;
    }
    #endregion
}
