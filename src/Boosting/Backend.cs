/*
 * Fronts two stores for player data: a PlayFab account reached through PlayFabLogin, and local
 * player prefs held by a PlayerPrefsBackend. Awake keeps one persistent instance and creates the
 * local store. Start hooks the login events and starts the login, and a success sets isLoggedIn.
 * Most setters send to PlayFab only while isLoggedIn is true and also write locally. AddCurrency
 * only talks to PlayFab, and many setters only write locally. Every value handed back to callers
 * is read from the local store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Backend : MonoBehaviour
{
    /// <summary>
    /// Start as empty lambdas so Backend can invoke them with no subscribers without a null check.
    /// </summary>
    public Action OnLoggedIn = () => { };
    public Action OnLoggedInError = () => { };
    /// <summary>
    /// Assigned in Awake by the first Backend to wake; read through Instance.
    /// </summary>
    private static Backend instance;
    public static Backend Instance
    {
        get { return instance; }
    }

    public PlayerPrefsBackend playerPrefsBackend;
    /// <summary>
    /// Gates every PlayFab call in this class; it is set only by LoggedIn and never cleared here.
    /// </summary>
    public bool isLoggedIn = false;
    public bool logginFailed = false;

    public void Awake()
    {
        // Runs before the duplicate check, so the surviving instance outlives scene loads.
        DontDestroyOnLoad(this);

        if (instance != null && instance != this)
        {
            // A second Backend destroys its own GameObject, so the first one stays the single
            // instance.
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        // Every method here delegates to this object, so calls made before Awake would find it
        // null.
        playerPrefsBackend = new PlayerPrefsBackend();
    }

    void Start()
    {
        // Handlers are attached before Login so a result raised during the Login call is not
        // missed.
        PlayFabLogin.Instance.OnLoggedIn += LoggedIn;
        PlayFabLogin.Instance.OnLoggedInError += LoggedInError;
        PlayFabLogin.Instance.Login();
    }

    void LoggedIn()
    {
        DebugP.Log("PLAYFAB", "INICIO DE SECCION COMPLETADO");

        isLoggedIn = true;
        // Detached after the first success so a later success event does not rerun this handler.
        PlayFabLogin.Instance.OnLoggedIn -= LoggedIn;
        OnLoggedIn();

        // The global check is skipped while ResetToDefaultSave.RestoreToDefaultSave is set.
        if (!ResetToDefaultSave.RestoreToDefaultSave)
        {
            BackendChecker.Instance.GlobalCheck();
        }
    }

    void LoggedInError()
    {
        logginFailed = true;

        DebugP.Log("PLAYFAB", "INICIO DE SECCION NO COMPLETADO");
        // Detached after the first failure so this handler runs only once.
        PlayFabLogin.Instance.OnLoggedInError -= LoggedInError;
        OnLoggedInError();
    }

    /// <summary>
    /// The local reset runs right away, whether logged in or not, and does not wait for PlayFab to
    /// answer. onResetAccount and onError reach PlayFab only while logged in.
    /// </summary>
    public void ResetPlayFabAccount(Action onResetAccount, Action onError)
    {
        DebugP.Log("BOTH", "Reseteo de cuenta");
        // Adds a reload step to the caller's delegate: the caller's action runs first, then cards
        // and currency are reloaded. If onResetAccount is null, the combined delegate is just this
        // lambda.
        onResetAccount += () =>
        {
            LoadCards(PlayerState.Instance.inventory, (result) => { }, () => { });
            // Passing null for onError is accepted because LoadCurrency never invokes it.
            LoadCurrency(PlayerState.Instance.OnGoldenCandyInitialize, PlayerState.Instance.OnGemsInitialize, null);
        };

        if (isLoggedIn)
        {
            PlayFabLogin.Instance.ResetAccount(onResetAccount, onError);
        }

        ResetPlayerPrefAccount();
    }

    public void ResetPlayerPrefAccount()
    {
        // Clears the local store first, then overwrites card progress with an empty object.
        playerPrefsBackend.Reset();

        //Borro info del Collections de CARTAS || Guardo Vacio
        InfoContainer.Instance.EditUserCardProgressInfo(new UserCardProgressInfo());

        SetShowThanks(0);

        Backend.Instance.SetLastDateTime("");

        // Called last, so the reset check sees local state that is already cleared.
        BackendChecker.Instance.GlobalCheckReset();
    }

    public void TestProgressInfo()
    {
        DebugP.Log("PLAYERPREFS", "Testando cuenta");
        // Runs the local test only when PlayFab login is not allowed.
        if (!PlayFabLogin.Instance.allowPlayFabLoggin)
        {
            playerPrefsBackend.TestProgressInfo();
        }
    }

    public bool GetGameReset()
    {
        return playerPrefsBackend.GetGameReset();
    }

    public void SetGameReset(bool value)
    {
        // The flag is stored as 1 for true and 0 for false.
        playerPrefsBackend.SetGameReset(value ? 1 : 0);
    }

    #region LOGGED IN FUNCTIONS

    public void SaveLevelsProgress(Dictionary<ProgressMapManager.ProgresMapSelectorType, int> dictUnblocked, Dictionary<ProgressMapManager.ProgresMapSelectorType, List<int>> dictLevelScore)
    {
        DebugP.Log("BOTH", "Guardando progreso de niveles");

        if (isLoggedIn)
        {
            //Guardo la info de los Lockeados en el PlayFab
            List<PlayFabLogin.LevelsProgress.LevelProgressData> levels = new List<PlayFabLogin.LevelsProgress.LevelProgressData>();
            // Casts each index 0..n-1 to the enum, so this works only for contiguous values
            // starting at zero. For example, values 0, 1, 2 give three entries named by
            // ToString(). A type missing from either dictionary throws KeyNotFoundException.
            for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++)
            {                
                ProgressMapManager.ProgresMapSelectorType actualMapType = (ProgressMapManager.ProgresMapSelectorType)i;

                levels.Add(new PlayFabLogin.LevelsProgress.LevelProgressData(){ levelName = actualMapType.ToString(), levelsUnlocked = dictUnblocked[actualMapType], babies = dictLevelScore[actualMapType].ToArray() });
            }

            // Replaces the whole array, then SetUserData pushes the user data with no callbacks.
            PlayFabLogin.Instance.levelsProgress.levelProgressDatas = levels.ToArray();

            PlayFabLogin.Instance.SetUserData(null, null);
        }

        //GUARDO localmente la info
        playerPrefsBackend.SaveProgress(dictUnblocked, dictLevelScore);
    }

    public void SetCardLevel(PlayerState.PlayerInventory.Card.AllCards card, int level, Action onSetCardLevel, Action onError)
    {
        if (isLoggedIn)
        {
            // The callbacks go only to PlayFab. When not logged in they are never invoked,
            // although the local write still happens.
            PlayFabLogin.Instance.SetCardLevel(card, level, onSetCardLevel, onError);
        }
 
        // Local write is not tied to the PlayFab result.
        playerPrefsBackend.SetCardLevel(card, level);
    }

    public void SetCardCount(PlayerState.PlayerInventory.Card.AllCards card, int count, Action onSetCardCount, Action onError)
    {
        if (isLoggedIn)
        {
            // Same pattern as SetCardLevel: callbacks only fire through PlayFab, and the local
            // count is always written.
            PlayFabLogin.Instance.SetCardCount(card, count, onSetCardCount, onError);
        }
        
        playerPrefsBackend.SetCardCount(card, count);
    }

    /// <summary>
    /// Changes only the PlayFab balance. The local store is updated separately via SetGoldenCandies
    /// and SetGems. When not logged in, nothing runs and neither callback fires.
    /// </summary>
    public void AddCurrency(int amount, string currency, Action onAdded, Action onError)
    {
        if (isLoggedIn)
        {
            DebugP.Log("PLAYFAB", "Seteando currency " + currency + " , cantidad [" + amount + "]");
            string type = "";
            // Translates local currency names to PlayFab ones. A currency matching neither
            // constant keeps type's initial value.
            if (currency == PlayerPrefsBackend.GEMS)
            {
                type = PlayFabLogin.GEMS;
            }
            else if (currency == PlayerPrefsBackend.GOLDEN_CANDY)
            {
                type = PlayFabLogin.GOLDEN_CANDIES;
            }

            // Negative amounts become a consume request: amount -5 calls ConsumeCurrency(5, ...).
            // The return stops AddCurrency from also running.
            if (amount < 0)
            {
                PlayFabLogin.Instance.ConsumeCurrency(-amount, type, onAdded, onError);
                return;
            }

            PlayFabLogin.Instance.AddCurrency(amount, type, onAdded, onError);
        }
    }

    public void SetGoldenCandies( int candies)
    {
        playerPrefsBackend.SetGoldenCandies(candies);
    }

    public void SetGems(int gems)
    {
        playerPrefsBackend.SetGems(gems);
    }

    public void LoadCurrency(Action<int> onGoldenCandies, Action<int> onGems, Action onError)
    {
        if (isLoggedIn)
        {
            // Asks PlayFab for the inventory with no-op callbacks. The values reported below come
            // from local prefs either way.
            PlayFabLogin.Instance.GetPlayerInventory((a) => { }, (s) => { }, () => { });
        }

        DebugP.Log("PLAYERPREFS", "Cargué Golden Candies y Monedas");

        // Each callback is optional and skipped when null; onError is never invoked.
        if (onGoldenCandies != null)
        {
            onGoldenCandies(playerPrefsBackend.GetGoldenCandies());
        }
        if (onGems != null)
        {
            onGems(playerPrefsBackend.GetGems());
        }
    }

    public void LoadCards(PlayerState.PlayerInventory inventory, Action<PlayerState.PlayerInventory> onCardsLoaded, Action onError)
    {
        DebugP.Log("PLAYERPREFS", "Cargué el DECK");
        if (onCardsLoaded != null)
        {
            // Cards come from the local store only; onError is never invoked.
            onCardsLoaded(playerPrefsBackend.LoadCards(inventory));            
        }
    }

    public void GetLevelsScore(Action<ProgressMapManager.ProgresMapSelectorType, int[]> onResult)
    {
        DebugP.Log("PLAYERPREFS", "Record de los niveles Obtenidos");
        // Local store delivers results through onResult.
        playerPrefsBackend.GetLevelsScore(onResult);
    }

    public void GetLevelsUnclocked(Action<ProgressMapManager.ProgresMapSelectorType, int> onResult)
    {
        DebugP.Log("PLAYERPREFS", "Obteniendo los niveles desbloqueados");
        playerPrefsBackend.GetLevelsUnblocked(onResult);
    }

    public List<PlayerState.PlayerInventory.Card.AllCards> LoadLastDeck()
    {  
        return playerPrefsBackend.LoadLastDeck();
    }

    public void SaveDeck(List<PlayerState.PlayerInventory.Card.AllCards> deck)
    {
        playerPrefsBackend.SaveDeck(deck);
    }

    #endregion

    #region LOGIC FUNCTIONS
    public void SetAdmobEnvelopeCount(int value)
    {
        playerPrefsBackend.SetAdmobEnvelopeCount(value);
    }

    public int GetAdmobEnvelopeCount()
    {
        return playerPrefsBackend.GetAdmobEnvelopeCount();
    }

    public void SetNoADS(int value)
    {
         
        // Writes the flag into generalInfo and pushes the user data with no callbacks.
        if (isLoggedIn)
        {
            PlayFabLogin.Instance.generalInfo.noADS = value;

            PlayFabLogin.Instance.SetUserData(null, null);
        }
        playerPrefsBackend.SetNoADS(value);
    }

    public void SetRewardedPanel(int value)
    {
        playerPrefsBackend.SetRewardedPanel(value);
    }
    public int GetRewardedPanel()
    {
        return playerPrefsBackend.GetRewardedPanel();
    }

    /// <summary>
    /// Returns the stored int flag as is, not a bool.
    /// </summary>
    public int NoADSAllowed()
    {
        return playerPrefsBackend.GetNoADS();
    }

    public bool IsHalloweenFinishaAvailable()
    {
        return playerPrefsBackend.IsHalloweenFinishAvailable();
    }

    public void SetHalloweenFinish(int value)
    {
        if (isLoggedIn)
        {
            // Same PlayFab push as SetNoADS, then the local write.
            PlayFabLogin.Instance.generalInfo.halloweenFinishAvailable = value;

            PlayFabLogin.Instance.SetUserData(null, null);
        }
        playerPrefsBackend.SetHalloweenFinish(value);
    }

    public void SetFirstUpgradeTutorial(int value)
    {
        playerPrefsBackend.SetFirstUpgradeTutorial(value);
    }

    public bool IsFirstUpgradeTutorialAvailable()
    {
        return playerPrefsBackend.IsFirstUpgradeTutorialAvailable();
    }

    public bool IsHalloweenStartAvailable()
    {
        return playerPrefsBackend.IsHalloweenStartAvailable();
    }

    public void SetHalloweenStart()
    {
        // Always stores false.
        playerPrefsBackend.SetHalloweenStart(false);
    }

    public bool IsInitialVideoAvailable()
    {
        return playerPrefsBackend.IsInitialVideoAvailable();
    }

    /// <summary>
    /// Defaults to true, unlike the tutorial setters below, which default to false.
    /// </summary>
    public void SetInitialVideoAvailable(bool available = true)
    {
        playerPrefsBackend.SetInitialVideoAvailable(available);
    }

    public bool IsTutorialEvelopesAvailable()
    {
        return playerPrefsBackend.IsTutorialEvelopesAvailable();
    }

    public void SetTutorialEnvelopes(bool available = false)
    {
        playerPrefsBackend.SetTutorialEnvelopes(available);
    }

    public bool IsTutorialDeckScreenAvailable()
    {
        return playerPrefsBackend.IsTutorialDeckScreenAvailable();
    }

    public void SetTutorialDeckScreen(bool available = false)
    {
        playerPrefsBackend.SetTutorialDeckScreen(available);
    }

    public bool IsTutorialBoosterAvailable()
    {
        return playerPrefsBackend.IsTutorialBoosterAvailable();
    }

    public void SetTutorialBooster(bool available = false)
    {
        playerPrefsBackend.SetTutorialBooster(available);
    }

    public float GetLastTime()
    {
        return playerPrefsBackend.GetLastTime();
    }

    public int GetLastLiveOnUnity()
    {
        return playerPrefsBackend.GetLastLiveOnUnity();
    }

    /// <summary>
    /// Time and lives are written in one call so they stay paired.
    /// </summary>
    public void SetLastTimeAndLives(float time, int lives)
    {
        playerPrefsBackend.SetLastTimeAndLives(time, lives);
    }

    public void SaveLocal(string name, int amount)
    {
        // Writes an int under a caller-chosen key.
        playerPrefsBackend.SaveInt(name, amount);
    }

    public void SetLastDateTime(string value)
    {
        playerPrefsBackend.SetLastDateTime(value);
    }

    public string GetLastDateTime()
    {
        return playerPrefsBackend.GetLastDateTime();
    }

    public void SetLastADSDateTime(string value)
    {
        playerPrefsBackend.SetLastADSDateTime(value);
    }

    public string GetLastADSDateTime()
    {
        return playerPrefsBackend.GetLastADSDateTime();
    }

    public void SetLastRouletteDateTime(string value)
    {
        playerPrefsBackend.SetLastRouletteDateTime(value);
    }

    public string GetLastRouletteDateTime()
    {
        return playerPrefsBackend.GetLastRouletteDateTime();
    }

    public void SetShowThanks(int value)
    {
        playerPrefsBackend.SetShowThanks(value);
    }

    public int GetShowThanks()
    {
        return playerPrefsBackend.GetShowThanks();
    }

    public void SetFastFowardTutorial(int value)
    {
        playerPrefsBackend.SetFastFowardTutorial(value);
    }

    public bool IsFastFowardTutorialAvailable()
    {
        return playerPrefsBackend.IsFastFowardTutorialAvailable();
    }

	/// <summary>
	/// These tutorial setters take an int, while their Is...Available checks return a bool from the
	/// local store.
	/// </summary>
	public void SetAlertTimeTutorial(int value)
  {
    playerPrefsBackend.SetAlertTimeTutorial(value);
  }

  public bool IsAlertTimeTutorialAvailable ()
  {
    return playerPrefsBackend.IsAlertTimeTutorialAvailable();
  }

  public void SetAlertDefenderTutorial (int value)
  {
    playerPrefsBackend.SetAlertDefenderTutorial(value);
  }

  public bool IsAlertDefenderAvailable ()
  {
    return playerPrefsBackend.IsAlertDefenderAvailable();
  }

  public void SetHandTutorial(int value)
  {
    playerPrefsBackend.SetHandTutorial(value);
  }

    public bool IsHandAvailable()
    {
        return playerPrefsBackend.IsHandAvailable();
    }

    public void SetFirstOneLive(int value)
    {
        playerPrefsBackend.SetFirstOneLive(value);
    }

    public bool IsFirstOneLive()
    {
        return playerPrefsBackend.IsFirstOneLive();
    }

    public void SetComicTripLevelTwo(int value)
    {
        playerPrefsBackend.SetComicTripLevelTwo(value);
    }

    public bool IsComicTripLevelTwoAvailable()
    {
        return playerPrefsBackend.IsComicTripLevelTwoAvailable();
    }

    public int GetRouletteAttemps()
    {
        return playerPrefsBackend.GetRouletteAttemps();
    }

    public void SetRouletteAttemps(int value)
    {
        playerPrefsBackend.SetRouletteAttemps(value);
    }

    public int GetRouletteCurrentAttemp()
    {
        // Forwards to the store's GetRouletteCurrentAttemps.
        return playerPrefsBackend.GetRouletteCurrentAttemps();
    }

    public void SetRouletteCurrentAttemps(int value)
    {
        playerPrefsBackend.SetRouletteCurrentAttemps(value);
    }
    #endregion

}
