/*
 * Drives the stage preview popup. It pops the panel and its ticket in with DOTween, plays a Spine
 * intro followed by a loop, and shows a 0–3 star rating derived from a stage's babies count. Awake
 * subscribes to GlobalInfos.stageListeners before hiding the panel, so each stage change refreshes
 * the labels, the preview sprite, the stars and, when logged in, a snapshot of analytics fields.
 * GA_CALLS later sends that snapshot. The play and close actions shrink the panel before closing
 * the window or launching a preloader with "BuyTowers", and QuickPlay first waits for a backend
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DFTGames.Localization;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class PreviewPanelManager : MonoBehaviour
{
    public WindowManager windowsManager;
    public ProgressMapManager progressMapManager;
    public GlobalInfos infos;

    public Text worldLabelText;
    public Text stageLabelText;
    public Image stagePreviewImage;
    public SkeletonGraphic socialObject;
    public GameObject ticket;


    public Animator StarsAnimator;
    public GameObject animContainer;

    GameObject globalManager;

    /// <summary>
    /// Rest scale of the panel, captured once in Awake; OnEnable resets the panel to zero and
    /// tweens back to this value.
    /// </summary>
    Vector3 originalScale;
    /// <summary>
    /// Rest scale and anchored position of the ticket, captured in Awake before any offset is
    /// applied, so OnEnable can animate back to them.
    /// </summary>
    Vector3 tickerOriginalScale;
    Vector2 tickerOriginalPosition;


    GlobalInfos globalInfos;

    //CUSTOM EVENTS USED IN GA (ANALYTICS)

    public int halloweenLevelsAnalitycs;
    /// <summary>
    /// Analytics snapshot filled by StageInfoChanged only while logged in, and read by GA_CALLS; if
    /// the player is not logged in, the values from the last snapshot remain.
    /// </summary>
    public int progressMapLevelAnalitycs;
    public int candiesForAnalitycs;
    public int gemsForAnalitycs;

    /// <summary>
    /// Card type names for deck slots 1–5; a slot that holds no card leaves its previous value, and
    /// slots 4 and 5 are only filled once enough progress-map levels are unlocked.
    /// </summary>
    public string heroCard1;
    public string heroCard2;
    public string heroCard3;
    public string heroCard4;
    public string heroCard5;

    public int theJugglerLevel;
    public int theBeadedLadyLevel;
    public int theMimeLevel;
    public int theElephantLevel;
    public int theFireblowerLevel;
    public int theMagicianLevel;
    public int theMonkeyLevel;
    public int theOldStrongmanLevel;
    public int theLionLevel;
    public int theRingmasterLevel;
    public int theFortuneTellerLevel;
    public int theKangarooLevel;
    public int theContortionistLevel;
    public int theBearLevel;

    UserProgressInfo progressInfo;
    List<SpriteRenderer> renders;

    public Preloader preloader;
    public Preloader preloader2;
    public static PreviewPanelManager Instance;

    void Awake()
    {
        originalScale = transform.localScale;

        progressInfo = InfoContainer.Instance.GetUserProgressInfo();

        tickerOriginalPosition = ticket.GetComponent<RectTransform>().anchoredPosition;
        tickerOriginalScale = ticket.transform.localScale;

        globalManager = GameObject.FindWithTag("GlobalManager");
        globalInfos = globalManager.GetComponent<GlobalInfos>();

        // Subscribing before the SetActive(false) below lets the hidden panel still receive stage
        // changes; OnDestroy removes this handler.
        globalInfos.stageListeners += StageInfoChanged;

        renders = animContainer.GetComponentsInChildren<SpriteRenderer>().ToList();

        // Keeps a single static Instance; a later copy destroys only this component, not its
        // GameObject, and its OnDestroy then removes the listener added above.
        if (Instance == null)
        {
             Instance = this;
        }
        else
        {
             Destroy(this);
        }

        // The panel starts hidden, and enabling it later runs OnEnable's entrance animation.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Scales from zero to originalScale over 0.3 s, and the OutBack ease overshoots slightly
        // before settling.
        transform.localScale = Vector3.zero;
        transform.DOScale(originalScale, 0.3f).SetEase(Ease.OutBack);


        // The ticket starts at 90% scale and 40 units higher, then waits 0.3 s for the panel pop
        // to finish before tweening to its stored scale and position over another 0.3 s.
        ticket.transform.localScale = tickerOriginalScale * 0.9f;
        ticket.GetComponent<RectTransform>().anchoredPosition = ticket.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 40);

        ticket.transform.DOScale(tickerOriginalScale, 0.3f).SetDelay(0.3f).SetEase(Ease.OutBack);
        ticket.GetComponent<RectTransform>().DOAnchorPos(tickerOriginalPosition, 0.3f).SetDelay(0.3f).SetEase(Ease.OutBack);


        // Clearing the tracks and resetting to the setup pose makes the intro replay from its
        // start on every enable; the loop is queued to follow the intro, which starts after 0.2 s.
        socialObject.AnimationState.ClearTracks();
        socialObject.Skeleton.SetToSetupPose();

        socialObject.AnimationState.AddAnimation(0, "intro", false, 0.2f);
        socialObject.AnimationState.AddAnimation(0, "loop", true, 0);

        // Registers the Juggler, Magician, Mime and OldStrongman defender infos with GlobalInfos
        // each time the panel is enabled.
        DefenderInfos.DefendersInfo jugglerInfo = InfoContainer.Instance.GetDefenderInfo(DefendersType.TheJuggler.ToString());
        globalInfos.addDefenderInfo(jugglerInfo);

        DefenderInfos.DefendersInfo magicianInfo = InfoContainer.Instance.GetDefenderInfo(DefendersType.TheMagician.ToString());
        globalInfos.addDefenderInfo(magicianInfo);

        DefenderInfos.DefendersInfo mimeInfo = InfoContainer.Instance.GetDefenderInfo(DefendersType.TheMime.ToString());
        globalInfos.addDefenderInfo(mimeInfo);

        DefenderInfos.DefendersInfo OldStrongmanInfo = InfoContainer.Instance.GetDefenderInfo(DefendersType.TheOldStrongman.ToString());
        globalInfos.addDefenderInfo(OldStrongmanInfo);
    }

    void OnDisable()
    {
        CloseAnimator();
    }

    public void GoOut()
    {
        transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            windowsManager.CloseWindow(gameObject);
        });
    }

    /// <summary>
    /// Maps the babies count of stage index on the current map to the animator's Stars value: 5
    /// gives 3, 3 or 4 gives 2, 1 or 2 gives 1, and 0 or less gives 0. For example, 4 babies sets
    /// Stars to 2.
    /// </summary>
    public void SetStars(int index)
    {
        CloseAnimator();

        int babies = progressInfo.GetBabiesByIndex(ProgressMapManager.CurrentMapSelector, index);

        if (babies > 0)
        {
            if (babies == 5)
            {
                StarsAnimator.SetInteger("Stars", 3);
            }
            else if (babies >= 3)
            {
                StarsAnimator.SetInteger("Stars", 2);
            }
            else
            {
                StarsAnimator.SetInteger("Stars", 1);
            }
        }
        else
        {
            CloseAnimator();
        }
    }

    /// <summary>
    /// Stars = 0 is the no-stars state, used on disable, before each rating and when a stage has no
    /// babies.
    /// </summary>
    public void CloseAnimator()
    {
        StarsAnimator.SetInteger("Stars", 0);
    }
    
    /// <summary>
    /// The window is closed and the preloader started only after the 0.4 s shrink completes.
    /// </summary>
    public void GoToPlayScene()
    {
        transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            windowsManager.CloseWindow(gameObject);
            preloader.LaunchPreloader("BuyTowers");
        });
    }

    /// <summary>
    /// Always selects the first platform (index 0) and publishes it as stage 1 before shrinking,
    /// then launches preloader2; this path does not call CloseWindow.
    /// </summary>
    public void GoToPlayScene2()
    {
        // Falls back to the GlobalManager-tagged object when the infos field was not assigned.
        if (infos == null)
        {
            infos = GameObject.FindWithTag("GlobalManager").GetComponent<GlobalInfos>();
        }

        int indexLevel = 0;
        progressMapManager.SetCurrentPlatform(indexLevel);
        ProgressMapInfos.StagePlatformInfo stagePlatformInfo = progressMapManager.info.stagePlatformsList[indexLevel];

        StageInfos.StageInfo stageInfo = InfoContainer.Instance.GetStageInfo(stagePlatformInfo.stageName);
        stageInfo.index = indexLevel + 1;
        infos.setStageInfo(stageInfo);

        transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            preloader2.LaunchPreloader("BuyTowers");
        });
    }

    /// <summary>
    /// Reloads local progress, then asks the backend for unlocked level counts; the work continues
    /// in LoadUnblockedLevelsSucess when the callback arrives.
    /// </summary>
    public void QuickPlay()
    {
        InfoContainer.Instance.LoadUserProgressInfo();

        if (infos == null)
        {
            infos = GameObject.FindWithTag("GlobalManager").GetComponent<GlobalInfos>();
        }

        Backend.Instance.GetLevelsUnclocked(LoadUnblockedLevelsSucess);

    }

    private void LoadUnblockedLevelsSucess(ProgressMapManager.ProgresMapSelectorType mapSelector, int unblockedCount)
    {
        if (mapSelector != ProgressMapManager.ProgresMapSelectorType.ProgressMap)
        {
            return; // We are only interested in the progress map.
        }

        // Converts the unlocked count into a zero-based platform index. With 7 levels unlocked,
        // platform 6 is selected and published as stage 7, which is the latest unlocked stage.
        int indexLevel = unblockedCount - 1;
                Debug.Log(indexLevel);

        progressMapManager.SetCurrentPlatform(indexLevel);
        
        ProgressMapInfos.StagePlatformInfo stagePlatformInfo = progressMapManager.info.stagePlatformsList[indexLevel];
       
        StageInfos.StageInfo stageInfo = InfoContainer.Instance.GetStageInfo(stagePlatformInfo.stageName);
        stageInfo.index = indexLevel + 1;
        infos.setStageInfo(stageInfo);

        transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            preloader.LaunchPreloader("BuyTowers");
        });
    }
    
    /// <summary>
    /// Looks up GlobalInfos again through globalManager and skips unsubscribing if the tagged
    /// object or its component is already gone.
    /// </summary>
    void OnDestroy()
    {
        if (globalManager != null)
        {
            GlobalInfos globalInfos = globalManager.GetComponent<GlobalInfos>();
            if (globalInfos != null)
            {
                globalInfos.stageListeners -= StageInfoChanged;
            }
        }
    }

    /// <summary>
    /// A null stage is ignored; otherwise the stars are cleared first so the previous stage's
    /// rating is not shown while the new one is computed.
    /// </summary>
    void StageInfoChanged(StageInfos.StageInfo info)
    {
        if (info == null)
        {
            return;
        }
        
        CloseAnimator();

        //FOR CUSTOM EVENTS USED IN GA (ANALYTICS)
        if (Backend.Instance.isLoggedIn)
        {
            // levelProgressDatas is indexed by the map selector enum cast to int, once for the
            // progress map and once for the Halloween map.
            progressMapLevelAnalitycs = PlayFabLogin.Instance.levelsProgress.levelProgressDatas[(int)ProgressMapManager.ProgresMapSelectorType.ProgressMap].levelsUnlocked;

            halloweenLevelsAnalitycs = PlayFabLogin.Instance.levelsProgress.levelProgressDatas[(int)ProgressMapManager.ProgresMapSelectorType.HalloweenMap].levelsUnlocked;

            candiesForAnalitycs = PlayerState.Instance.GetGoldenCandies();
            gemsForAnalitycs = PlayerState.Instance.GetGems();

            if (DeckWindowController.Instance.cardsInDeck[0].card)
            {
                heroCard1 = DeckWindowController.Instance.cardsInDeck[0].card.type.ToString();
            }

            if (DeckWindowController.Instance.cardsInDeck[1].card)
            {
                heroCard2 = DeckWindowController.Instance.cardsInDeck[1].card.type.ToString();
            }

            if (DeckWindowController.Instance.cardsInDeck[2].card)
            {
                heroCard3 = DeckWindowController.Instance.cardsInDeck[2].card.type.ToString();
            }

            // Deck slot 4 is read when more than 4 progress-map levels are unlocked, and slot 5 at
            // 10 or more; GA_CALLS uses the same thresholds when choosing how many cards to send.
            int _count = InfoContainer.Instance.GetUserProgressInfo().GetUnblokedCount(ProgressMapManager.ProgresMapSelectorType.ProgressMap);

            if (_count > 4)
            {
                if (DeckWindowController.Instance.cardsInDeck[3].card)
                {
                    heroCard4 = DeckWindowController.Instance.cardsInDeck[3].card.type.ToString();
                }
            }
            
            if (_count >= 10)
            {
                if (DeckWindowController.Instance.cardsInDeck[4].card)
                {
                    heroCard5 = DeckWindowController.Instance.cardsInDeck[4].card.type.ToString();
                }
            }

            //Levels Card
            theJugglerLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheJuggler);
            theBeadedLadyLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady);
            theMimeLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheMime);
            theElephantLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheElephant);
            theFireblowerLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheFireblower);
            theMagicianLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheMagician);
            theMonkeyLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheMonkey);
            theOldStrongmanLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheOldStrongman);
            theLionLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheLion);
            theRingmasterLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheRingmaster);
            theFortuneTellerLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheFortuneTeller);
            theKangarooLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheKangaroo);
            theContortionistLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheContortionist);
            theBearLevel = PlayerState.Instance.inventory.MyLvl(PlayerState.PlayerInventory.Card.AllCards.TheBear);
        }

        // StartCoroutine requires an active GameObject, so when the panel is hidden the stars are
        // not set here. info.index is one-based, so 1 is subtracted to get the babies index.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(WaitEndFrame(info.index - 1));
        }

        worldLabelText.text = info.worldName;
        // Builds a label from the localized "level" string, a space and the one-based stage index.
        stageLabelText.text = LocalizeBase.GetLocalizedString("level") + " " + info.index;

        // Loads the sprite named after the stage plus "-preview" from Resources/Textures/Stages;
        // if no such asset exists, Resources.Load returns null.
        stagePreviewImage.sprite = (Sprite)Resources.Load("Textures/Stages/" + info.name + "-preview", typeof(Sprite));
    }

    /// <summary>
    /// Sends the stored snapshot: currency and progression for the progress-map level, then 3, 4 or
    /// 5 card names depending on the unlocked count. For example, 7 unlocked levels sends four
    /// cards.
    /// </summary>
    public void GA_CALLS()
    {
        BackendGameAnalytics.GA_LevelProgression_Currency(progressMapLevelAnalitycs.ToString(), gemsForAnalitycs, candiesForAnalitycs);
        BackendGameAnalytics.GA_LevelProgression(progressMapLevelAnalitycs.ToString());

        int _count = InfoContainer.Instance.GetUserProgressInfo().GetUnblokedCount(ProgressMapManager.ProgresMapSelectorType.ProgressMap);

        if (_count <= 4)
        {
            BackendGameAnalytics.GA_MostUsedCards(new string[] { heroCard1, heroCard2, heroCard3 });
        }
        else if (_count > 4 && _count < 10)
        {
            BackendGameAnalytics.GA_MostUsedCards(new string[] { heroCard1, heroCard2, heroCard3, heroCard4 });
        }
        else if (_count >= 10) 
        {
            BackendGameAnalytics.GA_MostUsedCards(new string[] { heroCard1, heroCard2, heroCard3, heroCard4, heroCard5 });
        }
    }


    /// <summary>
    /// Applies the same babies-to-stars mapping as SetStars, but only after the current frame has
    /// finished rendering.
    /// </summary>
    IEnumerator WaitEndFrame(int index)
    {
        yield return new WaitForEndOfFrame();

        int babies = progressInfo.GetBabiesByIndex(ProgressMapManager.CurrentMapSelector, index);

        if (babies > 0)
        {
            if (babies == 5)
            {
                StarsAnimator.SetInteger("Stars", 3);
            }
            else if (babies >= 3)
            {
                StarsAnimator.SetInteger("Stars", 2);
            }
            else
            {
                StarsAnimator.SetInteger("Stars", 1);
            }
        }
        else
        {
            CloseAnimator();
        }
    }
}
