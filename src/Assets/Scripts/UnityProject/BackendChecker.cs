/*
 * Reconciles the player's locally saved data from Backend.Instance.playerPrefsBackend with the
 * copy stored on PlayFab. GlobalCheck resets the comparison state, reads the local currencies and
 * starts a coroutine. That coroutine compares currencies, then cards, per-map levels, babies and
 * general info, and each async callback clears its _checking flag. It waits on those flags, then
 * starts two coroutines at once. One copies the values where PlayFab is ahead into local storage.
 * The other uploads local data to PlayFab and consumes the currency difference there. The paired
 * playFabHasMore and playerPrefHasMore flags are the shared state that the comparisons set and the
 * copy steps clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackendChecker : MonoBehaviour
{
    #region Variables

    public bool checkRestorePFTOPP = true;
    #endregion Variables

    #region Simpleton

    private static BackendChecker instance;

    public static BackendChecker Instance => instance;

    public void Awake()
    {
        // Persistence is requested before the duplicate check, so a duplicate is also marked
        // persistent before its GameObject is destroyed and the first instance is kept.
        DontDestroyOnLoad(this);

        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    #endregion Simpleton

    #region Public Methods
    public void GlobalCheckReset()
    {
        CheckPFTOPPDone();
    }

    public void GlobalCheck()
    {
        // halloweenFinishAvailable starts at 1 and keeps that value unless the general-info
        // callback in CheckDeckAndLevels overwrites it.
        _generalInfo = new PlayFabLogin.GeneralInfo();
        _generalInfo.halloweenFinishAvailable = 1;
        
        _dictPPLevelsUnlocked = new();
        _dictPPBabies = new();
        _dictPFLevelProgress = new();
        
        // Each index from 0 to count-1 is cast to the enum, so the keys match the declared members
        // only when those members are numbered consecutively from zero.
        for (var i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++)
        {
            _dictPFLevelProgress.Add((ProgressMapManager.ProgresMapSelectorType) i,
                default(PlayFabLogin.LevelsProgress.LevelProgressData));
            _dictPPLevelsUnlocked.Add((ProgressMapManager.ProgresMapSelectorType) i, 0);
            _dictPPBabies.Add((ProgressMapManager.ProgresMapSelectorType) i, new());
        }

        // The chained assignment sets all six flags to true. checkRestorePFTOPP goes false again
        // only through CheckPFTOPPDone, and the other five are cleared by the PlayFab callbacks.
        checkRestorePFTOPP = _checkingCandies = _checkingGems = _checkingCards = _checkingLevels = _checkingBabies = true;

        _playerPrefGoldenCandies = Backend.Instance.playerPrefsBackend.GetGoldenCandies();
        _playerPrefGems = Backend.Instance.playerPrefsBackend.GetGems();
        StartCoroutine(GlobalCheckCoroutine());
    }

    private IEnumerator GlobalCheckCoroutine()
    {
        CheckGemsAndCandies();
        // WaitUntil resumes as soon as either of the two currency flags has been cleared, not
        // necessarily both.
        yield return new WaitUntil(() => !_checkingCandies || !_checkingGems);
        CheckDeckAndLevels();
        yield return new WaitUntil(() => !_checkingLevels || !_checkingBabies || !_checkingCards);
        
        // Both coroutines start in the same frame and run interleaved, reading and clearing the
        // same flag fields.
        StartCoroutine(RefreshDatasPlayerPrefToPlayFab());
        StartCoroutine(RefreshDatasPlayfabToPlayerpref());
    }

    private void CheckGemsAndCandies()
    {
        // Each currency is compared separately, and equal values leave both direction flags false.
        // For example, PlayFab 10 and local 7 set only playFabHasMoreGoldenCandies. The third
        // callback is empty and leaves the checking flags untouched.
        PlayFabLogin.Instance.GetPlayerInventory( (playfabGoldenCandies) =>
        {
            playFabHasMoreGoldenCandies = playfabGoldenCandies > _playerPrefGoldenCandies;
            playerPrefHasMoreGoldenCandies = playfabGoldenCandies < _playerPrefGoldenCandies;
            _playFabGoldenCandies = playfabGoldenCandies;
            _checkingCandies = false;
        }, (playfabGoldenGems) =>
        {
            playFabHasMoreGems = playfabGoldenGems > _playerPrefGems;
            playerPrefHasMoreGems = playfabGoldenGems < _playerPrefGems;
            _playFabGems = playfabGoldenGems;
            _checkingGems = false;
        }, () => { });
    }


    private void CheckDeckAndLevels()
    {
        _playerPrefAllCards = Backend.Instance.playerPrefsBackend.LoadCards();
        
        // Local babies and unlock counts for each map reported by the local backend are merged
        // into _dictPFLevelProgress. Each entry is read, changed and written back, so the
        // dictionary holds the updated copy.
        Backend.Instance.playerPrefsBackend.GetLevelsScore( (mapSelector, playerPrefBabies) =>
        {
            var playerPrefLevelProgress = _dictPFLevelProgress[mapSelector];
            playerPrefLevelProgress.levelName = mapSelector.ToString();
            playerPrefLevelProgress.babies = playerPrefBabies;
            _dictPFLevelProgress[mapSelector] = playerPrefLevelProgress;
            
            Backend.Instance.playerPrefsBackend.GetLevelsUnblocked((mapSelec, levelsUnblocked) =>
            {
                var playerPrefLevelProgress2 = _dictPFLevelProgress[mapSelec];
                playerPrefLevelProgress2.levelsUnlocked = levelsUnblocked;
                _dictPFLevelProgress[mapSelec] = playerPrefLevelProgress2;
                // Only the value from the last map reported survives in this field.
                _playerPrefLevels = levelsUnblocked;
            });
        });

        PlayFabLogin.Instance.GetUserData(playFabCards =>
        {
            // With no card data on PlayFab, the local cards are treated as newer so that they get
            // uploaded.
            if (playFabCards == null)
            {
                playerPrefHasMoreCardUpdated = true;
            }
            else
            {
                _playFabAllCards = playFabCards.cards.ToList();
                
                // Any stops at the first card where PlayFab is ahead, so the local-ahead flag
                // reflects only the cards checked up to that point. For example, PlayFab level 3
                // against local level 2 means PlayFab is ahead. Equal levels with PlayFab amount 5
                // against local amount 8 mean local is ahead.
                playFabHasMoreCardUpdated = _playFabAllCards.Any(x =>
                {
                    var playerPrefCard = _playerPrefAllCards.FirstOrDefault(playerPrefCard => playerPrefCard.name == x.name);
                    // A card missing from local storage yields a default entry with level 0 and
                    // amount 0, which is skipped instead of being compared.
                    if (playerPrefCard.level == 0 && playerPrefCard.amount == 0)
                    {
                        return false;
                    }
                    var playFabHasMore = x.level > playerPrefCard.level;
                    var playerPrefHasMore = (x.level == playerPrefCard.level) ? x.amount < playerPrefCard.amount : x.level < playerPrefCard.level;
                    if (playerPrefHasMore)
                    {
                        playerPrefHasMoreCardUpdated = playerPrefHasMore;
                    }
                    return playFabHasMore;
                });

                // When local cards are ahead, the PlayFab currency flags are dropped, so the
                // PlayFab-to-local pass does not overwrite local currencies.
                if (playerPrefHasMoreCardUpdated)
                {
                    playFabHasMoreGems = playFabHasMoreGoldenCandies = false;
                }
            }
            _checkingCards = false;
        }, playFabLevelData =>
        {
            if ( playFabLevelData == null )
            {
                playerPrefHasMoreLevels = true;
            }
            else
            {
                var playFabLevelsUnlocked = 0;

                foreach ( var playerPrefLevelProgress in _dictPFLevelProgress )
                {
                    // If PlayFab has no entry for this map, the local entry stands in for it, so
                    // that map compares as equal.
                    var levelProgressData = playFabLevelData.levelProgressDatas.FirstOrDefault(x => x.levelName == playerPrefLevelProgress.Value.levelName);
                    if (levelProgressData.levelName == null)
                    {
                        levelProgressData = playerPrefLevelProgress.Value;
                    }
                    
                    var levelProgressDataName = (ProgressMapManager.ProgresMapSelectorType)(Enum.Parse(typeof(ProgressMapManager.ProgresMapSelectorType), levelProgressData.levelName));
                    
                    // These dictionaries collect the PlayFab value per map, or the local fallback,
                    // and RefreshDatasPlayfabToPlayerpref later saves them with SaveProgress.
                    _dictPPLevelsUnlocked[levelProgressDataName] = levelProgressData.levelsUnlocked;
                    _dictPPBabies[levelProgressDataName] = levelProgressData.babies.ToList();

                    // After the first map that differs, later maps still fill the dictionaries
                    // above but are no longer compared, so the flags describe only the first
                    // differing map.
                    if (playerPrefHasMoreBabies || playFabHasMoreBabies || playFabHasMoreLevels) continue;
                    if (playerPrefHasMoreLevels) continue;
                    
                    _playFabfBabies = levelProgressData.babies;
                    _playerPrefBabies = playerPrefLevelProgress.Value.babies;

                    // Babies are compared only when both arrays have the same length. The first
                    // index that differs decides the direction.
                    if ( _playerPrefBabies.Length == _playFabfBabies.Length )
                    {
                        for ( int i = 0 ; i < _playFabfBabies.Length ; i++ )
                        {
                            playerPrefHasMoreBabies = _playerPrefBabies[i] > _playFabfBabies[i];
                            playFabHasMoreBabies = _playFabfBabies[i] > _playerPrefBabies[i];

                            if ( playerPrefHasMoreBabies || playFabHasMoreBabies )
                            {
                                break;
                            }
                        }
                    }
                
                    playFabLevelsUnlocked = levelProgressData.levelsUnlocked;
                    _playerPrefLevels = playerPrefLevelProgress.Value.levelsUnlocked;
                    // For example, 12 unlocked on PlayFab against 9 locally sets
                    // playFabHasMoreLevels and records 12 in _playFabLevels.
                    playFabHasMoreLevels = playFabLevelsUnlocked > _playerPrefLevels;
                    playerPrefHasMoreLevels = playFabLevelsUnlocked < _playerPrefLevels;
                    _playFabLevels = playFabLevelsUnlocked;
                }
            }

            _checkingLevels = false;
            _checkingBabies = false;
        }, (generalInfoData) =>
        {
            var generalInfo = new PlayFabLogin.GeneralInfo();
            generalInfo.noADS = Backend.Instance.NoADSAllowed();
            generalInfo.halloweenFinishAvailable = Backend.Instance.IsHalloweenFinishaAvailable() ? 1 : 0;
            
            // A higher local noADS marks the local side as ahead. Any other case, including equal
            // values, takes the PlayFab value and sets the PlayFab flag.
            if (generalInfo.noADS > generalInfoData.noADS)
            {
                playerPrefHasMoreNoAds = true;
                _generalInfo.noADS = generalInfo.noADS;
            }
            else
            {
                playFabHasMoreNoAds = true;
                _generalInfo.noADS = generalInfoData.noADS;
            }

            // Here the lower value wins. For example, local 0 against PlayFab 1 sets
            // playerPrefHasMoreHalloween and keeps 0. This callback clears none of the checking
            // flags.
            if (generalInfo.halloweenFinishAvailable < generalInfoData.halloweenFinishAvailable)
            {
                playerPrefHasMoreHalloween = true;
                _generalInfo.halloweenFinishAvailable = generalInfo.halloweenFinishAvailable;
            }
            else
            {
                playFabHasMoreHalloween = true;
                _generalInfo.halloweenFinishAvailable = generalInfoData.halloweenFinishAvailable;
            }
        }, ()=>
        {
            // This fourth callback ends the wait for all three flags and forces the local data to
            // be treated as newer, so that it gets uploaded.
            _checkingLevels = false;
            _checkingBabies = false;
            _checkingCards = false;
            playerPrefHasMoreLevels = playerPrefHasMoreCardUpdated = true;
        });
    }

    private IEnumerator RefreshDatasPlayfabToPlayerpref()
    {
        // Both currencies are written when either one is ahead, so the lower PlayFab value also
        // replaces the local one.
        if ( playFabHasMoreGoldenCandies || playFabHasMoreGems )
        {
            Backend.Instance.playerPrefsBackend.SetGoldenCandies(_playFabGoldenCandies);
            Backend.Instance.playerPrefsBackend.SetGems(_playFabGems);
            playFabHasMoreGoldenCandies = playFabHasMoreGems = false;
        }
        yield return new WaitUntil(() => !playFabHasMoreGoldenCandies || !playFabHasMoreGems);

        if (playFabHasMoreCardUpdated)
        {
            for (var i = 0; i < _playFabAllCards.Count; i++)
            {
                // Each PlayFab card name is parsed into the AllCards enum. Yielding after each
                // card spreads the writes over frames.
                Backend.Instance.playerPrefsBackend.SetCard((PlayerState.PlayerInventory.Card.AllCards) Enum.Parse(typeof(PlayerState.PlayerInventory.Card.AllCards), _playFabAllCards[i].name), _playFabAllCards[i].level, _playFabAllCards[i].amount);
                yield return null;
            }
            
            // Currencies are written again after the cards, using the PlayFab values read earlier.
            Backend.Instance.playerPrefsBackend.SetGoldenCandies(_playFabGoldenCandies);
            Backend.Instance.playerPrefsBackend.SetGems(_playFabGems);

            playFabHasMoreCardUpdated = false;
        }
        yield return new WaitUntil(() => !playFabHasMoreCardUpdated);

        if (playFabHasMoreLevels || playFabHasMoreBabies)
        {
            // The merged per-map dictionaries are saved together, so maps where the local side was
            // ahead also receive the PlayFab value whenever this branch runs.
            Backend.Instance.playerPrefsBackend.SaveProgress(_dictPPLevelsUnlocked, _dictPPBabies);
            playFabHasMoreLevels = playFabHasMoreBabies = false;
        }
        
        if (playFabHasMoreNoAds || playFabHasMoreHalloween)
        {
            // noADS and the Halloween value are written together, even when only one of the two
            // flags was set.
            Backend.Instance.SetNoADS(_generalInfo.noADS);
            Backend.Instance.SetHalloweenFinish(_generalInfo.halloweenFinishAvailable);
            playFabHasMoreHalloween = playFabHasMoreNoAds = false;
        }
        
        yield return new WaitUntil(() => !playFabHasMoreLevels || !playFabHasMoreBabies || !playFabHasMoreNoAds || !playFabHasMoreHalloween);
        
        // Clearing checkRestorePFTOPP here marks the end of the PlayFab-to-local pass. Code that
        // polls this flag does not wait for the upload coroutine.
        CheckPFTOPPDone();
    }

    private IEnumerator RefreshDatasPlayerPrefToPlayFab()
    {
        // Any local-ahead flag uploads everything at once: the local cards, the per-map local
        // progress and the merged general info.
        if (playerPrefHasMoreCardUpdated || playerPrefHasMoreLevels || playerPrefHasMoreBabies || playerPrefHasMoreNoAds || playerPrefHasMoreHalloween)
        {
            // Both currency flags are raised here and cleared only in the consume callbacks, after
            // the server balance has been lowered.
            playerPrefHasMoreGoldenCandies = playerPrefHasMoreGems = true;
            
            if ( PlayFabLogin.Instance.cardsData == null )
            {
                PlayFabLogin.Instance.cardsData = new PlayFabLogin.CardsLevelData();
            }

            PlayFabLogin.Instance.cardsData.cards = _playerPrefAllCards.ToArray();
            
            var progressDatas = new List<PlayFabLogin.LevelsProgress.LevelProgressData>();
            foreach (var playerPrefLevelProgress in _dictPFLevelProgress)
            {
                progressDatas.Add(playerPrefLevelProgress.Value);
            }

            if ( PlayFabLogin.Instance.levelsProgress == null )
            {
                PlayFabLogin.Instance.levelsProgress = new PlayFabLogin.LevelsProgress();
            }

            PlayFabLogin.Instance.levelsProgress.levelProgressDatas = progressDatas.ToArray();
            
            PlayFabLogin.Instance.generalInfo = _generalInfo;
            
            // Once the upload succeeds, the currencies are re-read from local storage and the
            // excess is consumed on PlayFab. For example, 50 candies on PlayFab and 30 locally
            // consume 20.
            PlayFabLogin.Instance.SetUserData(() =>
            {
                playerPrefHasMoreCardUpdated = playerPrefHasMoreLevels = playerPrefHasMoreBabies = playerPrefHasMoreNoAds = playerPrefHasMoreHalloween = false;
                if (!alreadyUpgradePlayerPrefHasMoreGoldenCandies || !alreadyUpgradePlayerPrefHasMoreGems)
                {
                    var playerPrefGoldenCandies = Backend.Instance.playerPrefsBackend.GetGoldenCandies();
                    var gems = Backend.Instance.playerPrefsBackend.GetGems();
                    PlayFabLogin.Instance.GetPlayerInventory((playfabGoldenCandies) =>
                    {
                        if (alreadyUpgradePlayerPrefHasMoreGoldenCandies) return;
                        PlayFabLogin.Instance.ConsumeCurrency(playfabGoldenCandies - playerPrefGoldenCandies,
                            PlayFabLogin.GOLDEN_CANDIES, () =>
                            {
                                playerPrefHasMoreGoldenCandies = false;
                            }, () => { });
                    }, (playfabGoldenGems) =>
                    {
                        if (alreadyUpgradePlayerPrefHasMoreGems) return;
                        playFabHasMoreGems = false;
                        PlayFabLogin.Instance.ConsumeCurrency(playfabGoldenGems - gems, PlayFabLogin.GEMS, () =>
                        {
                            playerPrefHasMoreGems = false;
                        }, () =>
                        {
                            print("MAL");
                        });
                    }, () => { });
                }
            }, () =>
            {
                print("MAL");
            });
        }

        // The wait ends as soon as any one of the listed flags is false.
        yield return new WaitUntil(() => !playerPrefHasMoreCardUpdated || !playerPrefHasMoreGoldenCandies || !playFabHasMoreGems || !playerPrefHasMoreLevels || !playerPrefHasMoreBabies);
    }

    private void CheckPFTOPPDone()
    {
        checkRestorePFTOPP = false;
    }
    #endregion Public Methods

    #region Fields

    /// <summary>
    /// These fields are public so the values PlayFab returned for the latest check appear in the
    /// Inspector.
    /// </summary>
    [Header("[PLAYFAB - STATS]")]
    
    public int _playFabGoldenCandies;
    public int _playFabGems;
    public int _playFabLevels;
    public System.Collections.Generic.List<PlayFabLogin.CardsLevelData.CardLevelData> _playFabAllCards;

    [Header("[PLAYERPREF - STATS]")]
    
    public int _playerPrefGoldenCandies;
    public int _playerPrefGems;
    public int _playerPrefLevels;
    public System.Collections.Generic.List<PlayFabLogin.CardsLevelData.CardLevelData> _playerPrefAllCards;

    [Header("[CHECKING]")]
    
    public bool _checkingCandies;
    public bool _checkingGems;
    public bool _checkingCards;
    public bool _checkingLevels;
    public bool _checkingBabies;

    [Header("[PLAYFAB - CHECKED]")] 
    
    public bool playFabHasMoreGoldenCandies;
    public bool playFabHasMoreGems;
    public bool playFabHasMoreCardUpdated;
    public bool playFabHasMoreLevels;
    public bool playFabHasMoreBabies;
    public bool playFabHasMoreNoAds;
    public bool playFabHasMoreHalloween;
    [Header("[PLAYERPREF - CHECKED]")]
    
    public bool playerPrefHasMoreGoldenCandies;
    public bool playerPrefHasMoreGems;
    public bool playerPrefHasMoreCardUpdated;
    public bool playerPrefHasMoreLevels;
    public bool playerPrefHasMoreBabies;
    public bool playerPrefHasMoreNoAds;
    public bool playerPrefHasMoreHalloween;

    /// <summary>
    /// These arrays hold the babies of the map compared most recently.
    /// </summary>
    private int[] _playerPrefBabies;
    private int[] _playFabfBabies;

    private bool alreadyUpgradePlayerPrefHasMoreGoldenCandies = false;
    private bool alreadyUpgradePlayerPrefHasMoreGems = false;

    /// <summary>
    /// This dictionary holds the local progress per map, filled in CheckDeckAndLevels. It is what
    /// gets uploaded to PlayFab.
    /// </summary>
    private Dictionary<ProgressMapManager.ProgresMapSelectorType, PlayFabLogin.LevelsProgress.LevelProgressData> _dictPFLevelProgress;

    /// <summary>
    /// These two dictionaries hold the PlayFab-preferred progress per map, passed to SaveProgress.
    /// </summary>
    private Dictionary<ProgressMapManager.ProgresMapSelectorType, int> _dictPPLevelsUnlocked;
    private Dictionary<ProgressMapManager.ProgresMapSelectorType, System.Collections.Generic.List<int>> _dictPPBabies;

    /// <summary>
    /// This holds the general info merged from both sides. It is uploaded as is and also used to
    /// set local noADS and Halloween values.
    /// </summary>
    private PlayFabLogin.GeneralInfo _generalInfo;

    #endregion Fields
}
