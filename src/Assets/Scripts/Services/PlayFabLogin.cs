/*
 * Wraps the PlayFab client API as a scene-persistent singleton that logs the device in, reads and
 * writes the player's saved data and virtual currency, and keeps local copies of that data in its
 * public fields. A successful login stores the PlayFab id, raises OnLoggedIn and then fetches
 * title-wide configuration into globalTitleData. Card, level-progress and general data are held as
 * three serializable objects. SetUserData writes them as JSON under three user-data keys, and
 * GetUserData reads them back, replacing the local objects. Currency changes go through
 * server-side cloud script functions. API failures in most calls mark Backend.Instance as logged
 * out with a failed login, while title-data reads and user-data writes retry after a second
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabLogin : MonoBehaviour
{
	private static readonly string UPDATE_LVL_SCORE = "UpdateLevelScore";
	/// <summary>
	/// Currency code for golden candies, used both as the key into the inventory's VirtualCurrency
	/// dictionary and as the name sent to the currency cloud scripts.
	/// </summary>
	public static string GOLDEN_CANDIES = "GC";
	/// <summary>
	/// Currency code for gems, used the same way as GOLDEN_CANDIES.
	/// </summary>
	public static string GEMS = "GE";

	public bool allowPlayFabLoggin;
	/// <summary>
	/// Set from the login result and sent as the owner id when GetUserData reads saved data.
	/// </summary>
	public string playfabID;

	/// <summary>
	/// Names of server-side cloud script functions; both receive an object with the currency name
	/// and an integer value.
	/// </summary>
	private static readonly string SUBRACT_CURRENCY = "SubtractVirtualCurrency";
	private static readonly string ADD_CURRENCY = "AddVirtualCurrency";

	/// <summary>
	/// Raised on a successful login before title data is requested, so subscribers run before that
	/// request checks the Backend login flag.
	/// </summary>
	public Action OnLoggedIn;

    /// <summary>
    /// Raised on login failure before the Backend flags are changed.
    /// </summary>
    public Action OnLoggedInError;

	/// <summary>
	/// Set by the first Awake; later copies of the component destroy their game object.
	/// </summary>
	private static PlayFabLogin instance;
	public static PlayFabLogin Instance
	{
		get
		{
			return instance;
		}
	}

	#region CardsData
	/// <summary>
	/// Local copy of card levels and amounts, replaced as a whole by GetUserData and saved as JSON
	/// under the Cards key by SetUserData.
	/// </summary>
	public CardsLevelData cardsData  = new CardsLevelData();

    [Serializable]
    public class CardsLevelData
	{
		[Serializable]
		public struct CardLevelData
		{
			public string name;
			public int level;
			public int amount;
		}

    /// <summary>
    /// SetCardLevel and SetCardCount find entries by name, while ResetAccount allocates the array
    /// and fills each card at slot (int)card - 1.
    /// </summary>
    public CardLevelData[] cards;
	}
	#endregion
	#region LevelProgress
	/// <summary>
	/// Local copy of per-map progress, saved under the LevelProgress key and replaced as a whole by
	/// GetUserData.
	/// </summary>
	public LevelsProgress levelsProgress = new LevelsProgress();
	[Serializable]
	public class LevelsProgress
	{
		[Serializable]
		public struct LevelProgressData
		{
			public string levelName;
			public int levelsUnlocked;
			/// <summary>
			/// One entry per stage platform of the map; ResetAccount sizes it from the map's
			/// platform list and leaves every entry at zero.
			/// </summary>
			public int[] babies;
		}

		public LevelProgressData[] levelProgressDatas;
	}
	#endregion
	#region GeneralInfo
	/// <summary>
	/// Local copy of account-wide flags, saved under the GeneralInfo key; ResetAccount replaces it
	/// with a fresh instance.
	/// </summary>
	public GeneralInfo generalInfo = new GeneralInfo();

    [Serializable]
    public class GeneralInfo
	{
		public int halloweenFinishAvailable;
		public int noADS;
		public bool freeFirstBoosterTime;

		public GeneralInfo(){
		}
    }
    #endregion
    #region GlobalTitleData
    /// <summary>
    /// The defaults below stand until GetUserTitleData finds a GlobalConfig entry and replaces the
    /// whole object from its JSON.
    /// </summary>
    public GlobalTitleData globalTitleData = new GlobalTitleData();

    [Serializable]
    public class GlobalTitleData
    {
        public int PremiumCardsQuantity = 3;
        public int PremiumMinCards = 1;
        public int PremiumMaxCards = 4;
        public int PremiumCardsGemsValue = 20;
        public int TimerCardsQuantity = 3;
        public int TimerMinCards = 1;
        public int TimerMaxCards = 4;
        public int TimerCards = 24;
        public int AdsCardsQuantity = 3;
        public int AdsMinCards = 1;
        public int AdsMaxCards = 4;
        public int DailySpins = 2;


        /// <summary>
        /// Each getter clamps its quantity into 1..4, so a configured 0 gives 1, 7 gives 4 and 3
        /// stays 3; the Min/Max fields are not used here.
        /// </summary>
        public int GetPremiumCards() {
            return Mathf.Clamp(value:PremiumCardsQuantity,1,4);
        }
        public int GetTimerCards() {
            return Mathf.Clamp(value:TimerCardsQuantity,1,4);
        }
        public int GetAdsCards() {
            return Mathf.Clamp(value:AdsCardsQuantity,1,4);
        }
        
        /// <summary>
        /// Builds multi-line text for logging; TimerCards is printed under the label
        /// TimerCardsHours.
        /// </summary>
        public override string ToString()
        {
            string print = "---GlobalTitleData Begin---" + Environment.NewLine;
            print += Environment.NewLine;
            print += "--PREMIUM CARDS--" + Environment.NewLine;
            print += "PremiumCardsQuantity: " + PremiumCardsQuantity + Environment.NewLine;
            print += "PremiumMinCards: " + PremiumMinCards + Environment.NewLine;
            print += "PremiumMaxCards: " + PremiumMaxCards + Environment.NewLine;
            print += "PremiumCardsGemsValue: " + PremiumCardsGemsValue + Environment.NewLine;
            print += Environment.NewLine;
            print += "--TIMER CARDS--" + Environment.NewLine;
            print += "TimerCardsQuantity: " + TimerCardsQuantity + Environment.NewLine;
            print += "TimerMinCards: " + TimerMinCards + Environment.NewLine;
            print += "TimerMaxCards: " + TimerMaxCards + Environment.NewLine;
            print += "TimerCardsHours: " + TimerCards + Environment.NewLine;
            print += Environment.NewLine;
            print += "--ADS CARDS--" + Environment.NewLine;
            print += "AdsCardsQuantity: " + AdsCardsQuantity + Environment.NewLine;
            print += "AdsMinCards: " + AdsMinCards + Environment.NewLine;
            print += "AdsMaxCards: " + AdsMaxCards + Environment.NewLine;
            print += Environment.NewLine;
            print += "--ROULLETE WHEEL--" + Environment.NewLine;
            print += "DailySpins: " + DailySpins + Environment.NewLine;

            print += "---END---";
            return print;
        }
    }
    #endregion

    /// <summary>
    /// Holds the ProgressMap entry loaded in Awake until ResetAccount overwrites it with each map
    /// in turn, leaving the last one loaded.
    /// </summary>
    private ProgressMapInfos.ProgressMapInfo _progressMapInfo;
	/// <summary>
	/// Platform count of the map loaded in Awake; ResetAccount does not recompute it.
	/// </summary>
	int stagePlatformsLenght;

	/// <summary>
	/// When true, the next GetPlayerInventory call sets the balances to 500 golden candies and 70
	/// gems; ResetAccount turns it on.
	/// </summary>
	public bool resetCurrency;

	#region Unity

	void Awake()
	{
		// This runs before the duplicate check, so even a copy that is about to be destroyed is
		// marked persistent first.
		DontDestroyOnLoad(this);
		
		// The first instance to wake is kept; any later one destroys its whole game object.
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
		}

		// A title id is assigned only when none is already configured in PlayFabSettings.
		if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
		{
			PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
		}

		// Loads the dictionary from the Data/ folder and takes its ProgressMap entry; the indexer
		// needs that key to be present.
		_progressMapInfo = InfoContainer.LoadStaticDictionary<ProgressMapInfos.ProgressMapInfo>(new string[] { "ProgressMap" }, "Data/", false)["ProgressMap"];
		stagePlatformsLenght = _progressMapInfo.stagePlatformsList.Count;
	}

    #endregion

    #region LOGIN
    /// <summary>
    /// Logs in with the device identifier as the Android device id; CreateAccount makes PlayFab
    /// create an account the first time that id is seen.
    /// </summary>
    public void Login(){
		var p = new LoginWithAndroidDeviceIDRequest(){
			AndroidDeviceId = ReturnMobileID(),
			CreateAccount = true
		};

		PlayFabClientAPI.LoginWithAndroidDeviceID(p, OnLoginMobileSuccess, OnLoginMobileFailure);
	}

    private void OnLoginMobileSuccess(LoginResult result)
    {
		playfabID = result.PlayFabId;

		if(OnLoggedIn != null)
		{
			OnLoggedIn();
		}

		// GetUserTitleData returns at once unless Backend.Instance.isLoggedIn is already true, so
		// this fetch depends on that flag being set beforehand, for example by an OnLoggedIn
		// subscriber.
		GetUserTitleData();
    }

	void OnLoginMobileFailure(PlayFabError error)
    {
		Debug.LogError("OnLoginMobile failed");
        var errorMessage = error.GenerateErrorReport();
        Debug.LogError(errorMessage);

		if (OnLoggedInError != null)
		{
			OnLoggedInError();
		}

		// Clears the login flag and records the failure on the shared Backend instance.
		Backend.Instance.isLoggedIn = false;
		Backend.Instance.logginFailed = true;
    }

	/// <summary>
	/// Same device gives the same identifier, and so the same account through Login.
	/// </summary>
	public static string ReturnMobileID()
    {
		return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Only logs the error report; nothing else is changed.
    /// </summary>
    private static void OnErrorShared(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }
    #endregion

    #region STATISTICS
    /// <summary>
    /// Requests all player statistics and passes the value of the one named levelsUnlocked to the
    /// callback, or 0 when it is absent.
    /// </summary>
    public void GetStatistics(Action<int> onLevelsUnlocked = null, Action onError = null)
    {
        PlayFabClientAPI.GetPlayerStatistics(
            new GetPlayerStatisticsRequest()
            {
            },
            result =>
            {
                int levelsUnlocked = 0;
                foreach ( var eachStat in result.Statistics )
                {

                    // If several statistics share the name, the last one in the list wins.
                    if ( eachStat.StatisticName == LEVELS_UNLOCKED )
                    {
                        levelsUnlocked = eachStat.Value;
                    }
                }

                if (onLevelsUnlocked != null)
                {
                    onLevelsUnlocked(levelsUnlocked );
                }
            },
            (error) =>
            {
                if (onError != null)
                {
                    onError();
                }

                // Any failure here also marks the Backend as logged out.
                Backend.Instance.isLoggedIn = false;
                Backend.Instance.logginFailed = true;
            }
        );
    }
    #endregion

    #region CURRENCY

    /// <summary>
    /// Subtracts value from the named currency through the SubtractVirtualCurrency cloud script and
    /// reports the outcome through the optional callbacks.
    /// </summary>
    public void ConsumeCurrency(int value, string currency, Action onSuccess = null, Action onError = null)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = SUBRACT_CURRENCY,
            FunctionParameter = new {
				name = currency,
				value = value
            },
            GeneratePlayStreamEvent = true,
        }, (result) =>
        {
            // result.Error means the request reached the server but the script failed; this path
            // calls onError without touching the Backend flags, which only the API error callback
            // below changes.
            if (result.Error != null)
            {
                if (onError != null) onError();
                return;
            }
            DebugP.Log("CURRENCY", "Consumed [" + value + "]");
            if (onSuccess != null)
            {
                onSuccess();
            } 
        }, (error) =>
        {
            if (onError != null)
            {
                onError();
            }

            Backend.Instance.isLoggedIn = false;
            Backend.Instance.logginFailed = true;
        });
    }

    /// <summary>
    /// Mirror of ConsumeCurrency that adds value through the AddVirtualCurrency cloud script, with
    /// the same split between script errors and API errors.
    /// </summary>
    public void AddCurrency(int value, string currency, Action onSuccess = null, Action onError = null)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = ADD_CURRENCY,
            FunctionParameter = new {
				name = currency,
				value = value
            },
            GeneratePlayStreamEvent = true,
        }, (result) =>
        {
            if (result.Error != null)
            {
                if (onError != null) onError();
                return;
            }
            DebugP.Log("CURRENCY", "Added [" + value + "]");
            if (onSuccess != null)
            {
                onSuccess();
            } 
        }, (error) =>
        {
            if (onError != null)
            {
                onError();
            }

            Backend.Instance.isLoggedIn = false;
            Backend.Instance.logginFailed = true;
        });
    }

    /// <summary>
    /// Reads both currency balances and hands them to the callbacks, or first resets them to fixed
    /// amounts when resetCurrency is set.
    /// </summary>
    public void GetPlayerInventory(Action<int> onGetGoldenCandies = null, Action<int> onGetGems = null, Action onError = null)
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
        {
            // The dictionary indexers require both currency codes to be present in the inventory
            // result.
            DebugP.Log("INVENTORY", "Successful, Golden: " + result.VirtualCurrency[GOLDEN_CANDIES] + "  Gems: " + result.VirtualCurrency[GEMS]);
            if (resetCurrency)
            {
                // Balances already at the reset targets need no server calls, so the targets are
                // reported directly.
                if (result.VirtualCurrency[GOLDEN_CANDIES] == 500 &&  result.VirtualCurrency[GEMS] == 70)
                {
                    resetCurrency = false;
                    if (onGetGoldenCandies != null) onGetGoldenCandies(500);
                    if (onGetGems != null) onGetGems(70);
                    return;
                }

                // Subtracts the whole current balance, then adds 500 and reports 500; for example
                // a balance of 120 goes 120 to 0 to 500.
                ConsumeCurrency(result.VirtualCurrency[GOLDEN_CANDIES], GOLDEN_CANDIES, () =>
                {
                    AddCurrency(500, GOLDEN_CANDIES, () =>
                    {

                        if (onGetGoldenCandies != null)
                        {
                            onGetGoldenCandies(500);
                        }

                    }, onError);

                }, onError);

                // The gem chain runs alongside the candy chain, so neither waits for the other and
                // their callbacks may arrive in any order.
                ConsumeCurrency(result.VirtualCurrency[GEMS], GEMS, () =>
                {
                    AddCurrency(70, GEMS, () =>
                    {

                        if (onGetGems != null)
                        {
                            onGetGems(70);
                        }

                    }, onError);

                }, onError);

                // The flag is cleared as soon as both chains are started, not when they finish, so
                // a later call does not start another reset.
                resetCurrency = false;
            }
            else
            {
                if (onGetGoldenCandies != null)
                {
                    onGetGoldenCandies(result.VirtualCurrency[GOLDEN_CANDIES]);
                }

                if (onGetGems != null)
                {
                    onGetGems(result.VirtualCurrency[GEMS]);
                }
            }

        },
       error =>
       {
           Debug.LogError("Can't get UserInventory");

           var errorMessage = error.GenerateErrorReport();
           Debug.LogError(errorMessage);

           if (onError != null)
           {
               onError();
           }

           Backend.Instance.isLoggedIn = false;
           Backend.Instance.logginFailed = true;
       });
    }
    #endregion
 
    /// <summary>
    /// Waits one second, then calls method again with the same two callbacks; GetUserTitleData and
    /// SetUserData use it to retry after a failure.
    /// </summary>
    System.Collections.IEnumerator TryingAgainCoroutine(Action<Action, Action> method, Action parameter1, Action parameter2)
    {
        yield return new WaitForSeconds(1);
        method(parameter1, parameter2);
    }

    #region PLAYER DATA

    #region GET USER DATA

    public void GetUserTitleData(Action success = null, Action onError = null) {
		// Returns without calling either callback when the Backend is not logged in, which also
		// ends any pending retry loop.
		if(!Backend.Instance.isLoggedIn) return;
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(){
        }, (result) =>
        {

		// Without a GlobalConfig entry the current globalTitleData stays as it is, defaults
		// included.
		if (result.Data != null && result.Data.ContainsKey("GlobalConfig"))
		{
			globalTitleData = JsonUtility.FromJson<GlobalTitleData>(result.Data["GlobalConfig"]);
		}
		DebugP.Log("USERDATA", "Datos de usuario seteados correctamente");

		if (success != null)
		{
			success();
		}
        },
		(error) =>
		{
			Debug.LogError("Got error setting user data Cards to LevelProgress");
			Debug.LogError(error.GenerateErrorReport());

			if (onError != null)
			{
				onError();
			}

			// onError runs on every failed attempt, and a new attempt follows a second later for
			// as long as the Backend stays logged in.
			StartCoroutine(TryingAgainCoroutine(GetUserTitleData, success, onError));
		});
    }

	/// <summary>
	/// Saves all three local data objects in one request; it does nothing while the Backend is not
	/// logged in.
	/// </summary>
	public void SetUserData(Action success = null, Action onError = null)
	{
		if(!Backend.Instance.isLoggedIn) return;
	    // Each key is overwritten with the JSON of the whole object, so changing one card still
	    // rewrites all three entries.
	    var request = new UpdateUserDataRequest {
		    Data = new Dictionary<string, string>{
				{GENERAL, JsonUtility.ToJson(generalInfo)},
				{CARDS, JsonUtility.ToJson(cardsData)},
				{LEVEL_PROGRESS, JsonUtility.ToJson(levelsProgress)}
		        }
	    };

		PlayFabClientAPI.UpdateUserData(request,  (result) =>
        {
			DebugP.Log("USERDATA", "Datos de usuario seteados correctamente");
			if (success != null)
			{
				success();
			}
        },
		(error) =>
		{
			Debug.LogError("Got error setting user data Cards to LevelProgress");
			Debug.LogError(error.GenerateErrorReport());

			if (onError != null)
			{
				onError();
			}

			// Retries with the same callbacks after one second, like GetUserTitleData.
			StartCoroutine(TryingAgainCoroutine(SetUserData, success, onError));
		});
	}
	
	/// <summary>
	/// Loads the three saved entries for playfabID and replaces the local objects, then passes each
	/// one to its callback.
	/// </summary>
	public void GetUserData(Action<CardsLevelData> onCardsData = null, Action<LevelsProgress> onLevelProgress = null, Action<GeneralInfo> onGeneralInfo = null, Action onError = null) {

		// Null keys ask PlayFab for every user-data key of the player.
		PlayFabClientAPI.GetUserData(new GetUserDataRequest(){
			PlayFabId = playfabID,
			Keys = null
		},
		(result) =>
        {
			// All three keys are required; if any is missing the local objects are left unchanged
			// and only onError runs.
			if(result.Data == null || !result.Data.ContainsKey(LEVEL_PROGRESS) || !result.Data.ContainsKey(CARDS) || !result.Data.ContainsKey(GENERAL)){
			    Debug.LogError("Error");
				if (onError != null)
				{
					onError();
				}
				return;
			}
			
			levelsProgress = JsonUtility.FromJson<LevelsProgress>(result.Data[LEVEL_PROGRESS].Value);
			cardsData = JsonUtility.FromJson<CardsLevelData>(result.Data[CARDS].Value);
			generalInfo = JsonUtility.FromJson<GeneralInfo>(result.Data[GENERAL].Value);

			// Callbacks run in the order general info, cards, level progress, after all three
			// objects have been replaced.
			if (onGeneralInfo != null)
			{
				onGeneralInfo(generalInfo);
			}

			if (onCardsData != null)
			{
				onCardsData(cardsData);
			}

			if(onLevelProgress != null)
			{
				onLevelProgress(levelsProgress);
			}

			DebugP.Log("USERDATA", "Datos de usuario obtenidos correctamente");
        },
		(error) =>
		{
			Debug.LogError("Got error retrieving user data:");
			Debug.LogError(error.GenerateErrorReport());

			if (onError != null)
			{
				onError();
			}

            // A failed read also marks the Backend as logged out.
            Backend.Instance.isLoggedIn = false;
            Backend.Instance.logginFailed = true;
        });
    }
    #endregion
    #endregion
    
 
 
    /// <summary>
    /// Prints each cloud script log entry, only in debug builds; an empty list returns at once.
    /// </summary>
    void CloudScriptLogHandler(List<LogStatement> logs)
    {
		if (logs.Count == 0)
		{
			return;
		}
		
       if (Debug.isDebugBuild)
       {
            foreach(var l in logs)
            {
                Debug.LogFormat("Log level: {0} \n Message: {1}", l.Level, l.Message);
            }
       }
    }
 
    /// <summary>
    /// A null execution error is ignored; otherwise its details are logged only in debug builds.
    /// </summary>
    void CloudScriptExecutionErrorHandler(ScriptExecutionError error)
    {
	    if (error == null)
	    {
		    return;
	    }
		
		if (Debug.isDebugBuild)
		{
			Debug.LogErrorFormat("Error: {0} \n Message: {1} \n StackTrace: {2}", error.Error, error.Message, error.StackTrace);
		}
    }
 
    /// <summary>
    /// Every error gets the general message, and the listed codes get an extra explanation; all
    /// logging happens only in debug builds.
    /// </summary>
    void CloudScriptErrorHandler(PlayFabError error)
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogError(string.Format("CloudScript Error: {0}", error.ErrorMessage));
        }
 
        switch (error.Error)
        {
            case PlayFabErrorCode.InvalidParams:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("CloudScript execution failed due to invalid parameters!");
                }
 
                break;
 
            case PlayFabErrorCode.CloudScriptNotFound:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("No Cloudscript with that name!");
                }
 
                break;
 
            case PlayFabErrorCode.JavascriptException:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("Remote cluodScript throwed an exception!");
                }
 
                break;
 
            case PlayFabErrorCode.CloudScriptFunctionArgumentSizeExceeded:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("CloudScript Function Argument Size Exceeded");
                }
 
                break;
 
            case PlayFabErrorCode.CloudScriptAPIRequestCountExceeded:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("Too many CloudScript API requests!");
                }
 
                break;
 
            case PlayFabErrorCode.CloudScriptAPIRequestError:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("CloudScript API Request Error");
                }
 
                break;
 
            case PlayFabErrorCode.CloudScriptHTTPRequestError:
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("CloudScript HTTP Request Error");
                }
 
                break;
        }
    }


    #region Edit user data
    /// <summary>
    /// Changes one card's level in cardsData and saves; the none and gems values are ignored
    /// without a save.
    /// </summary>
    public void SetCardLevel(PlayerState.PlayerInventory.Card.AllCards card, int level, Action success = null, Action onError = null)
    {
		if(card == PlayerState.PlayerInventory.Card.AllCards.none || card == PlayerState.PlayerInventory.Card.AllCards.gems)
		{
			return;
		}

        // First throws when no entry has the card's name. The index is needed because
        // CardLevelData is a struct, so the element returned by First is a copy and only a write
        // through the array changes the stored entry.
        int index = cardsData.cards.ToList().IndexOf(cardsData.cards.First(x => x.name == card.ToString()));

        cardsData.cards[index].level = level;
		// Saves all three keys, not only the cards.
		SetUserData(success, onError);
    }

    /// <summary>
    /// Same lookup and save as SetCardLevel, but changes the amount.
    /// </summary>
    public void SetCardCount(PlayerState.PlayerInventory.Card.AllCards card, int count, Action success = null, Action onError = null)
    {
		if(card == PlayerState.PlayerInventory.Card.AllCards.none || card == PlayerState.PlayerInventory.Card.AllCards.gems)
		{
			return;
		}

        int index = cardsData.cards.ToList().IndexOf(cardsData.cards.First(x => x.name == card.ToString()));

		cardsData.cards[index].amount = count;
        SetUserData(success, onError);
    }

    #region RESET
    /// <summary>
    /// Rebuilds default progress, cards and general info locally, sets resetCurrency for the next
    /// inventory read and saves everything.
    /// </summary>
    public void ResetAccount(Action success = null, Action onError = null)
    {
		resetCurrency = true;

        List<LevelsProgress.LevelProgressData> levelsProgressData = new List<LevelsProgress.LevelProgressData>();

        // Casts each loop index to the map enum and loads that map's info by its enum name, so
        // every map needs an entry under that name.
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++)
        {
            ProgressMapManager.ProgresMapSelectorType mapToCheck = (ProgressMapManager.ProgresMapSelectorType)i;

            _progressMapInfo = InfoContainer.LoadStaticDictionary<ProgressMapInfos.ProgressMapInfo>(new string[] { mapToCheck.ToString() }, "Data/", false)[mapToCheck.ToString()];

            levelsProgressData.Add(new LevelsProgress.LevelProgressData() {
				levelName = mapToCheck.ToString(),
				levelsUnlocked = 1,
				babies = new int[_progressMapInfo.stagePlatformsList.Count]
			});
        }
        // Each map starts with one level unlocked and an all-zero babies array.
        levelsProgress.levelProgressDatas = levelsProgressData.ToArray();        

        // The array length is the largest card enum value minus 1, and cards are stored at slot
        // (int)card - 1.
        cardsData.cards = new CardsLevelData.CardLevelData[(int)Enum.GetValues(typeof(PlayerState.PlayerInventory.Card.AllCards)).Cast<PlayerState.PlayerInventory.Card.AllCards>().Max() - 1];
        
        // A fresh object leaves noADS at 0; only the two fields below are set.
        generalInfo = new GeneralInfo();
        generalInfo.halloweenFinishAvailable = 1;
		generalInfo.freeFirstBoosterTime = true;

        // Every card starts at level 1; the first five have an amount of 1 and the rest 0.
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheElephant,1,1);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheFireblower,1,1);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheJuggler,1,1);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheMagician,1,1);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheMime,1,1);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheFortuneTeller,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheLion,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheMonkey,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheRingmaster,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheOldStrongman,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheKangaroo,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheBear,1,0);
        SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards.TheContortionist,1,0);

        //Hay que guardar
        SetUserData(success, onError);
    }

    /// <summary>
    /// Writes the name as well as the level and amount so later name lookups can find the slot; for
    /// example a card whose enum value is 3 fills slot 2.
    /// </summary>
    void SetCardLvlAndCount(PlayerState.PlayerInventory.Card.AllCards card, int level, int count){
		cardsData.cards[((int)card)-1].name = card.ToString();
		cardsData.cards[((int)card)-1].level = level;
		cardsData.cards[((int)card)-1].amount = count;
	}
    #endregion
    #endregion

	#region Consts
	/// <summary>
	/// User-data keys written by SetUserData and required together by GetUserData.
	/// </summary>
	static readonly string CARDS = "Cards";
	static readonly string GENERAL = "GeneralInfo";
	static readonly string LEVEL_PROGRESS = "LevelProgress";
	/// <summary>
	/// Statistic name that GetStatistics looks for.
	/// </summary>
	static readonly string LEVELS_UNLOCKED = "levelsUnlocked";
	#endregion

}
