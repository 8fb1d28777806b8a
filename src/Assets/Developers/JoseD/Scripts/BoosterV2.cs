/*
 * Runs a booster pack through an event machine with four states: idle, centred, opening and
 * finished, with finished looping back to idle. Each frame the idle state refreshes colours, price
 * or countdown according to how the pack is obtained. A click runs that method's availability
 * test, applies its cost and centres the pack; a swipe then opens it. After the open clip plus a
 * delay, the pack resets its transform, hides itself and gives the card flipper the card count for
 * its method. Timed packs share a deadline kept through Backend, which is renewed each time one is
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using DFTGames.Localization;
using IA;
using UnityEngine;
using UnityEngine.UI;
public class BoosterV2 : MonoBehaviour
{
    /// <summary>
    /// Inputs fed to the machine: firstClick centres, openInput opens, finishAnim ends the opening
    /// and reset returns to idle.
    /// </summary>
    public enum openBoosterEvents
    { none, firstClick, reachCenter, openInput, finishAnim,reset
    }
    public enum ObtantionMethod
    {
        none, time, paid, reward , systemTime
    }
    /// <summary>
    /// Built in FsmStart during Awake and advanced each frame by Update, so Awake must run before
    /// any Feed call.
    /// </summary>
    private EventFSM<openBoosterEvents> fsm;
    private State<openBoosterEvents> none, inCenter, opening, posOpening;

    // Change scale configurtions.
    public float targetScale;

    // Minimal time to play Open animation.
    public float delayToBeforeCards;

    // Center Transform.
    public Transform center;

    // Clip of the animation played when you open.
    public AnimationClip clip;

    // Particle that need to be play when you open.
    public ParticleSystem particles;

    // List of ui object that need to be inactive.
    public List<GameObject> ToSetActiveFalse;

    // Collider for the Swipe.
    public GameObject parentCollider;

    // To know the method for get the pack.
    public ObtantionMethod myMethod;

    // To imputate the color on Select.
    public SpriteRenderer backGround;
    public Color onSelectBoosterColor;

    // To know the amount for each method.
    public int paidBoosterCardAmount;
    public int timeBoosterCardAmount;
    public int otherBoosterCardAmount;


    [Header( "gems booster" )]
    public int cost;


    [Header( "color sets for Time Booster" )]
    public Image backGUI;
    public Image booster;
    public Image boosterRay;
    public SpriteRenderer boosterSprite;
    public Color on, off;
    public Text text;
    public Color onText, offText;
    public Text lockedText;
    public Text hourTime;
    public Text unlockText;
    public Color lockedTextLockedColor, lockedTextUnlockedColor;

    [Header( "[EnvelopeMessage]" )]
    public GameObject envelopePanel;
    public Text envelopeText;
    [Multiline]
    public string envelopeMessageLocalizationKey;


    // Show the Cards Setup Manager.
    public FlipCardsFromBooster flipCards;

    // My Button.
    private Button myButton;
    
    // Original Scale.
    private Vector3 originalScale;
    private Vector3 originalPos;

    // My animator.
    private Animator animator;

    // My rect transform.
    private RectTransform myTransform;

    // Player. You can buy cards whit Gems.
    public PlayerState player;

    // methods for obtain booster.
    private Dictionary<ObtantionMethod, Func<bool>> obtationMethod;
    /// <summary>
    /// Per method, paidMethod holds the cost applied on a successful click and cardCant holds how
    /// many cards the flipper receives; obtationMethod holds the availability test.
    /// </summary>
    private Dictionary<ObtantionMethod, Action> paidMethod;
    private Dictionary<ObtantionMethod, int> cardCant;
    public bool activateBoost;
    public bool testBoost;
    /// <summary>
    /// Deadline for the systemTime pack; the idle state counts down to it.
    /// </summary>
    private DateTime timeStart;
    /// <summary>
    /// Reads the stored deadline, or, when Backend returns an empty string, sets it to now plus
    /// TimerCards hours and stores it as an invariant-culture string so the parse below reads the
    /// same format back.
    /// </summary>
    private void Timer()
    {
        if(Backend.Instance.GetLastDateTime() == "")
        {
            timeStart = DateTime.Now;
            timeStart = timeStart.Add(new TimeSpan(0, PlayFabLogin.Instance.globalTitleData.TimerCards, 0, 0));
            var date1String = timeStart.ToString(CultureInfo.InvariantCulture);
            Backend.Instance.SetLastDateTime(date1String);   
        }
        else
            DateTime.TryParse(Backend.Instance.GetLastDateTime(), CultureInfo.InvariantCulture,
            DateTimeStyles.None, out timeStart);
    }

    #region MonoBehaviour.
    private void Awake()
    {
        // The reward pack is available once per Awake; opening it clears this flag.
        reward = true;
        Timer();
        obtationMethod = new Dictionary<ObtantionMethod, Func<bool>>();
        cardCant = new Dictionary<ObtantionMethod, int>();
        paidMethod = new Dictionary<ObtantionMethod, Action>();

        player = FindObjectOfType<PlayerState>();

        paidBoosterCardAmount = PlayFabLogin.Instance.globalTitleData.GetPremiumCards();
        timeBoosterCardAmount = PlayFabLogin.Instance.globalTitleData.GetTimerCards();
        otherBoosterCardAmount = PlayFabLogin.Instance.globalTitleData.GetAdsCards();
        cost = PlayFabLogin.Instance.globalTitleData.PremiumCardsGemsValue;

        // Premium count goes to paid and timer count to systemTime, while time, none and reward
        // all use the ads count.
        cardCant[ObtantionMethod.paid] = paidBoosterCardAmount;
        cardCant[ObtantionMethod.systemTime] = timeBoosterCardAmount;
        cardCant[ObtantionMethod.time] = otherBoosterCardAmount;
        cardCant[ObtantionMethod.none] = otherBoosterCardAmount;
        cardCant[ObtantionMethod.reward] = otherBoosterCardAmount;

        paidMethod[ObtantionMethod.reward] = () => { };
        paidMethod[ObtantionMethod.time] = () => { player.PlayerLost();  };
        paidMethod[ObtantionMethod.paid] = () => { player.SpendGems(cost); };
        paidMethod[ObtantionMethod.none] = () => { };
        paidMethod[ObtantionMethod.systemTime] = () => {  };

        obtationMethod[ObtantionMethod.reward] = () => { return reward; };
        // A time pack needs at least one life; its cost calls PlayerLost.
        obtationMethod[ObtantionMethod.time] = () => { return player.GetPlayerLives() > 0; };
        obtationMethod[ObtantionMethod.none] = () => { return false; };
        // Strictly greater: with cost 50, a player holding exactly 50 gems cannot buy.
        obtationMethod[ObtantionMethod.paid] = () => { return player.GetGems() > cost; };
        // testBoost forces the timed pack open regardless of the countdown.
        obtationMethod[ObtantionMethod.systemTime] = () => { return activateBoost || testBoost; };

        // Falls back to searching the scene when no flipper was assigned in the inspector.
        if (!flipCards)
        {
            flipCards = FindObjectOfType<FlipCardsFromBooster>();
        }

        myButton = GetComponent<Button>();

        myTransform = GetComponent<RectTransform>();

        animator = GetComponent<Animator>();

        // Stored so posOpening can return the pack from the centre to its slot at normal size.
        originalScale = (GetComponent<RectTransform>()).localScale;

        originalPos = (GetComponent<RectTransform>()).localPosition;

        FsmStart();

        // Set last, so isReady becomes true only after the dictionaries and machine exist.
        isReady = true;
        
        
    }

    /// <summary> shows a message earning the booster. </summary>
    public void PanelEnvelopeMessage()
    {
        // The message is shown only when the pack's method is currently unavailable.
        if (obtationMethod[myMethod]())
        {
            return;
        }
        envelopeText.text = LocalizeBase.GetLocalizedString( envelopeMessageLocalizationKey);
        envelopePanel.SetActive(true);

    }

    // Init Fsm.
    #region FSM.
    private void FsmStart()
    {
        none = new State<openBoosterEvents>("none");
        inCenter = new State<openBoosterEvents>("inCenter");
        opening = new State<openBoosterEvents>("opening");
        posOpening = new State<openBoosterEvents>("posOpening");

        // Transitions form a single cycle: none, inCenter, opening, posOpening and back to none;
        // any other event is not configured in any state.
        StateConfigurer.New(none)
            .SetTransition(openBoosterEvents.firstClick, inCenter)
            .Done();
        StateConfigurer.New(inCenter)
            .SetTransition(openBoosterEvents.openInput, opening)
            .Done();
        StateConfigurer.New(opening)
            .SetTransition(openBoosterEvents.finishAnim, posOpening)
            .Done();
        StateConfigurer.New(posOpening)
            .SetTransition(openBoosterEvents.reset, none)
            .Done();

        // Each entry into idle registers FirstClick; leaving idle removes all listeners, so the
        // button never holds duplicates.
        none.OnEnter += (a) => {

            myButton.onClick.AddListener(FirstClick);
        };
        none.OnUpdate += () => {
            if (myMethod == ObtantionMethod.systemTime)
            {
                var timeToUnlock = timeStart - DateTime.Now;
                // Days are folded into hours and minutes padded to two digits: 1 day 3 h 5 min
                // shows "27:05".
                hourTime.text = (timeToUnlock.Hours + (timeToUnlock.Days * 24)) + ":" + (timeToUnlock.Minutes < 10 ? "0" + timeToUnlock.Minutes : "" + timeToUnlock.Minutes);
                // && binds before ||, so the pack unlocks when days, hours and minutes are all
                // zero or below (less than a minute left counts), or whenever the free first
                // booster flag is set.
                if(timeToUnlock.Days <= 0 && timeToUnlock.Hours <= 0 && timeToUnlock.Minutes <= 0 || PlayFabLogin.Instance.generalInfo.freeFirstBoosterTime)
                {
                    
                    lockedText.enabled = false;
                    hourTime.enabled = false;
                    unlockText.gameObject.SetActive(true);
                    backGUI.color = booster.color = on;
                    activateBoost = true;
                }
                else
                {
                    lockedText.enabled = true;
                    hourTime.enabled = true;
                    unlockText.gameObject.SetActive(false);
                    backGUI.color = booster.color = off;
                    activateBoost = false;
                }

            }
            else
            if (obtationMethod[myMethod]())
            {
               
                backGUI.color = booster.color = on;
                text.color = onText;
            }
            else
            {
                text.color = offText;
                backGUI.color = booster.color = off;
            }
            if (myMethod == ObtantionMethod.paid)
            {
                text.text = cost + "";
            }

        };
        // Leaving idle hides the listed UI objects; no state shown here turns them back on.
        none.OnExit += (a) => {

            myButton.onClick.RemoveAllListeners();

            foreach (var item in ToSetActiveFalse)
            {
                item.SetActive(false);
            }
            
        };
        
        inCenter.OnEnter += (a) => {
            boosterSprite.enabled = true;
            booster.enabled = boosterRay.enabled = false;
            if (OpenBoosterTutorialManager.Instance.WantToPlayTutorial)
            {
                OpenBoosterTutorialManager.Instance.PlayTutorial();
            }
            backGround.color = onSelectBoosterColor;
            // The callback is static, so the most recently centred pack is the one whose OpenPack
            // a swipe triggers.
            SwipeCollider.callback = OpenPack;
            parentCollider.SetActive(true);
            for (int i = 0; i < parentCollider.transform.childCount; i++)
            {
                parentCollider.transform.GetChild(i)
                    .GetComponent<SwipeCollider>()
                    .targetCollider = GetComponent<Collider>();
            }
            // Scale and position are overwritten here; originalScale and originalPos restore them
            // in posOpening.
            myTransform.localScale = new Vector3( targetScale , targetScale , targetScale );
            transform.position = center.position;
            animator.SetBool( "Shake" , true );
        };
        inCenter.OnExit += (a) => {
            animator.SetBool( "Shake" , false );
            parentCollider.SetActive(false);
            if (OpenBoosterTutorialManager.Instance.PlayingTutorial)
            {
                OpenBoosterTutorialManager.Instance.EndTuTorial();
            }
        };
        opening.OnEnter += (a) => {
            animator.SetBool( "Open" , true );
            particles.Play();
            // Opening a timed pack clears the free-first flag, saves user data, and empties the
            // stored deadline so Timer computes a fresh one from now.
            if(myMethod == ObtantionMethod.systemTime)
            {
                PlayFabLogin.Instance.generalInfo.freeFirstBoosterTime = false;
                PlayFabLogin.Instance.SetUserData(() => { }, () => { });
                Backend.Instance.SetLastDateTime("");
                Timer();
            }
            // Disabling the collider and button leaves the reward pack unclickable after its
            // single use.
            if(myMethod == ObtantionMethod.reward)
            {
                reward = false;
                GetComponent<BoxCollider>().enabled = reward;
                myButton.enabled = false;
            }                
            // The coroutine, not an animation event, ends the opening state.
            StartCoroutine(EndOpeningState());
        };
        posOpening.OnEnter += (a) => {
            animator.SetBool("Open", false);
            myTransform.localScale = originalScale;
            myTransform.localPosition = originalPos;
            // Clearing listeners before feeding reset keeps the FirstClick listener added on
            // entering idle as the only one.
            myButton.onClick.RemoveAllListeners();
            _currentEvent = openBoosterEvents.reset;
            fsm.Feed( _currentEvent );
            gameObject.SetActive(false);
            // The card flipper is started after the pack is hidden, with the count for this pack's
            // method.
            flipCards.StartToWork(cardCant[myMethod], myMethod);
            boosterSprite.enabled = false;
            booster.enabled = boosterRay.enabled = true;
        };     
        _currentEvent = openBoosterEvents.none;
        fsm = new EventFSM<openBoosterEvents>(none, EventFSM<openBoosterEvents>.FsmEvents.nothing);
    }
    private IEnumerator EndOpeningState()
    {
        // Waits the full clip length plus the extra delay; for example, a 1.2 s clip with a 0.8 s
        // delay gives 2 s before finishAnim.
        yield return new WaitForSeconds( clip.length + delayToBeforeCards );
        _currentEvent = openBoosterEvents.finishAnim;
        fsm.Feed( _currentEvent );
    }
    #endregion

    private openBoosterEvents _currentEvent;

    // Update
    private void Update()
    {
        // Runs the current state's OnUpdate, which for idle refreshes the pack UI every frame.
        fsm.Update();
    }

    #endregion

    // Extern call to base On click.
    public bool reward;
    public bool isReady;


    /// <summary>
    /// Unlike FirstClick, this skips the availability test and the cost, and forces the "on"
    /// colours.
    /// </summary>
    public void ExternOpenBooster()
    {
        _currentEvent = openBoosterEvents.firstClick;
        fsm.Feed( _currentEvent );
        backGUI.color = booster.color = on;
        text.color = onText;
    }
    // From center to Open.
    private void OpenPack()
    {
        _currentEvent = openBoosterEvents.openInput;
        fsm.Feed(_currentEvent);
    }

    // First Click event.
    public void FirstClick()
    {
        // The cost is applied only after the availability test passes, and the pack is centred
        // right after.
        if(obtationMethod[myMethod]() )
        {
            paidMethod[myMethod]();

            _currentEvent = openBoosterEvents.firstClick;
            fsm.Feed( _currentEvent );
        }        
    }
}
