/*
 * Drives a hero-selection window. On Start it locks or unlocks eight hero buttons from the user's
 * hero flags. Tapping a button adds or removes a defender entry in the GlobalInfos component on
 * the "GlobalManager"-tagged object, and the slot sprites change to match. GlobalInfos reports the
 * defender count back through defendersListeners, and only a count of exactly 4 enables the play
 * button. While play is blocked, Update pulses the three container labels on a timer; the window
 * scales in on enable and scales out before WindowManager closes it and "PreviewPanel".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Spine.Unity;

public class HeroesSelectorManager : MonoBehaviour
{
  public WindowManager windowsManager = null;

  /// <summary>
  /// Seconds after the play button's intro before the lock animation is queued and the labels first
  /// pulse; used only when play is blocked on enable.
  /// </summary>
  public float delayToHidePlay = 1.0f;
  /// <summary>
  /// Period in seconds of the label pulse that Update repeats while play is blocked.
  /// </summary>
  public float delayToAnimateText = 5.0f;

  public GameObject theOldStrongmanButton = null;
  public GameObject theBeardedLadyButton = null;
  public GameObject theMagicianButton = null;
  public GameObject theMimeButton = null;
  public GameObject theElephantButton = null;
  public GameObject theMonkeyButton = null;
  public GameObject theFireblowerButton = null;
  public GameObject theJugglerButton = null;
  public GameObject playButton = null;

  public GameObject heroesContainerLabel1 = null;
  public GameObject heroesContainerLabel2 = null;
  public GameObject heroesContainerLabel3 = null;

  /// <summary>
  /// True only while exactly four defenders are selected; it gates the play button and stops the
  /// label pulsing.
  /// </summary>
  private bool canPlay = false;
  /// <summary>
  /// Seconds since the last pulse; it is reset on each pulse and when play becomes allowed.
  /// </summary>
  private float accum = 0.0f;

  [System.NonSerialized]
  public UserHeroesInfo heroesInfo;
  
  private Vector3 originalScale;
  private List<GameObject> slots;
  /// <summary>
  /// The subscription is made before the object deactivates itself, so canPlay and the
  /// remaining-count label stay current while the window is hidden.
  /// </summary>
  private void Awake()
  {
    // Captured before any tween so that OnEnable can grow the window from zero back to this scale.
    originalScale = transform.localScale;

    GameObject
      globalManager = GameObject.FindWithTag("GlobalManager");

    globalManager.GetComponent<GlobalInfos>().defendersListeners += DefendersInfoChanged;
    gameObject.SetActive(false);

    // Used only by ClearAllButtonsSlots, so every hero button must be listed here.
    slots = new List<GameObject>();
    slots.Add(theOldStrongmanButton);
    slots.Add(theBeardedLadyButton);
    slots.Add(theMagicianButton);
    slots.Add(theMimeButton);
    slots.Add(theElephantButton);
    slots.Add(theMonkeyButton);
    slots.Add(theFireblowerButton);
    slots.Add(theJugglerButton);
  }
  /// <summary>
  /// Both branches play the intro, but only the blocked branch queues the unlocked-to-locked
  /// transition and the first label pulse, both after delayToHidePlay.
  /// </summary>
  private void OnEnable()
  {
    transform.localScale = Vector3.zero;
    transform.DOScale(originalScale, 0.3f)
             .SetEase(Ease.OutBack);

    if (canPlay) {
      SkeletonGraphic g = playButton.GetComponent<SkeletonGraphic>();
      g.AnimationState.SetAnimation(0, "intro", false);
    }
    else {

      SkeletonGraphic g = playButton.GetComponent<SkeletonGraphic>();
      g.AnimationState.SetAnimation(0, "intro", false);
      g.AnimationState.AddAnimation(0, "unlocked-to-locked", false, delayToHidePlay);

      AnimateContainerLabels(delayToHidePlay);
    }

    playButton.GetComponent<Button>().interactable = canPlay;
  }
  /// <summary>
  /// Hero flags are read once, and each false flag greys the button and disables it.
  /// </summary>
  private void Start()
  {
    heroesInfo = InfoContainer.Instance.GetUserHeroesInfo();

    if (!heroesInfo.strongman)
      LockButton(theOldStrongmanButton);
    else
      UnlockButton(theOldStrongmanButton);

    if (!heroesInfo.beardedLady)
      LockButton(theBeardedLadyButton);
    else
      UnlockButton(theBeardedLadyButton);

    if (!heroesInfo.magician)
      LockButton(theMagicianButton);
    else
      UnlockButton(theMagicianButton);

    if (!heroesInfo.mime)
      LockButton(theMimeButton);
    else
      UnlockButton(theMimeButton);

    if (!heroesInfo.elephant)
      LockButton(theElephantButton);
    else
      UnlockButton(theElephantButton);

    if (!heroesInfo.monkey)
      LockButton(theMonkeyButton);
    else
      UnlockButton(theMonkeyButton);

    if (!heroesInfo.fireblower)
      LockButton(theFireblowerButton);
    else
      UnlockButton(theFireblowerButton);

    if (!heroesInfo.juggler)
      LockButton(theJugglerButton);
    else
      UnlockButton(theJugglerButton);
  }
  /// <summary>
  /// Example: with delayToAnimateText 5 and 0.016 s frames, accum crosses 5 after 313 frames,
  /// pulses, then restarts at 0, dropping the leftover fraction.
  /// </summary>
  private void Update()
  {
    if (!canPlay)
    {
      accum += Time.deltaTime;

      if (accum >= delayToAnimateText) {
        AnimateContainerLabels(0.0f);
        accum = 0.0f;
      }
    }
  }
  private void OnDestroy()
	{
    GameObject globalManager = GameObject.FindWithTag("GlobalManager");

    // FindWithTag returns null when no active object carries the tag, so unsubscribing is skipped
    // then.
    if (globalManager != null)
      globalManager.GetComponent<GlobalInfos>().defendersListeners -= DefendersInfoChanged;
	}

  /// <summary>
  /// Each label grows and shrinks back over 0.5 s (two 0.25 s yoyo loops), staggered by 0.3 s.
  /// Example: delay 1 starts the labels at 1.0, 1.3 and 1.6 s, and the last finishes at 2.1 s.
  /// </summary>
  private void AnimateContainerLabels(float delay)
  {
    heroesContainerLabel1.GetComponent<RectTransform>()
                         .DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f)
                         .SetDelay(delay)
                         .SetEase(Ease.Linear)
                         .SetLoops(2, LoopType.Yoyo);

    heroesContainerLabel2.GetComponent<RectTransform>()
                         .DOScale(new Vector3(2.1f, 2.1f, 2.1f), 0.25f)
                         .SetDelay(delay + 0.3f)
                         .SetEase(Ease.Linear)
                         .SetLoops(2, LoopType.Yoyo);


    heroesContainerLabel3.GetComponent<RectTransform>()
                         .DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f)
                         .SetDelay(delay + 0.6f)
                         .SetEase(Ease.Linear)
                         .SetLoops(2, LoopType.Yoyo);
  }
  /// <summary>
  /// Locks the stage and defenders in GlobalInfos before the scale-out starts.
  /// </summary>
  public void GoOut() {
    GameObject
      globalManager = GameObject.FindGameObjectWithTag("GlobalManager");

    globalManager.GetComponent<GlobalInfos>().LockStage();
    globalManager.GetComponent<GlobalInfos>().LockDefenders();

    ScaleDownWindowAndPreviewPanel();
  }
  /// <summary>
  /// Both windows close only in OnComplete, after the 0.3 s shrink has finished.
  /// </summary>
  public void ScaleDownWindowAndPreviewPanel() {
    transform.DOScale(Vector3.zero, 0.3f)
              .SetEase(Ease.InBack)
              .OnComplete(() => {
                windowsManager.CloseWindow(gameObject);
                windowsManager.CloseWindow(GameObject.Find("PreviewPanel"));
              });
  }
  /// <summary>
  /// Empties the GlobalInfos selection first, then resets every slot's sprites to normal.
  /// </summary>
  public void ClearAllButtonsSlots()
  {
    GameObject globalManager = GameObject.FindWithTag("GlobalManager");
    globalManager.GetComponent<GlobalInfos>().ClearDefenderInfo();

    foreach (GameObject slot in slots)
    {
      ClearButtonSlot(slot);
    }
  }
  private void ClearButtonSlot(GameObject buttonSlot)
  {
    buttonSlot.transform.Find("Slot").gameObject.GetComponent<Image>().sprite = (Sprite)Resources.Load("Textures/ProgressMap/slot-normal", typeof(Sprite));
    buttonSlot.transform.Find("InfoButton").gameObject.GetComponent<Image>().sprite = (Sprite)Resources.Load("Textures/ProgressMap/info-normal", typeof(Sprite));
  }
  /// <summary>
  /// Unknown buttons are ignored. If addDefenderInfo returns false, removal is tried, so tapping a
  /// selected hero deselects it; sprites change only when the add or remove reports success.
  /// </summary>
  public void TapHeroe(GameObject buttonObject)
  {
    string
      defenderName = null;

    if (buttonObject == theOldStrongmanButton)
      defenderName = "TheOldStrongman";
    else if (buttonObject == theBeardedLadyButton)
      defenderName = "TheBeardedLady";
    else if (buttonObject == theMagicianButton)
      defenderName = "TheMagician";
    else if (buttonObject == theMimeButton)
      defenderName = "TheMime";
    else if (buttonObject == theElephantButton)
      defenderName = "TheElephant";
    else if (buttonObject == theMonkeyButton)
      defenderName = "TheMonkey";
    else if (buttonObject == theFireblowerButton)
      defenderName = "TheFireblower";
    else if (buttonObject == theJugglerButton)
      defenderName = "TheJuggler";

    if (defenderName == null)
      return;

    DefenderInfos.DefendersInfo
      dinfo = InfoContainer.Instance.GetDefenderInfo(defenderName);

    GameObject
      globalManager = GameObject.FindWithTag("GlobalManager");

    GlobalInfos
      ginfo = globalManager.GetComponent<GlobalInfos>();

    if (ginfo.addDefenderInfo(dinfo))
    {
      buttonObject.transform.Find("Slot").gameObject.GetComponent<Image>().sprite = (Sprite)Resources.Load("Textures/ProgressMap/slot-selected", typeof(Sprite));
      buttonObject.transform.Find("InfoButton").gameObject.GetComponent<Image>().sprite = (Sprite)Resources.Load("Textures/ProgressMap/info-selected", typeof(Sprite));
    }
    else if (ginfo.removeDefenderInfo(dinfo))
      ClearButtonSlot(buttonObject);
  }
  /// <summary>
  /// Clearing the material removes the tint that LockButton applies.
  /// </summary>
  private void UnlockButton(GameObject buttonObject)
  {
    Button button = buttonObject.GetComponent<Button>();

    buttonObject.transform.Find("Heroe").gameObject.GetComponent<Image>().material = null;
    buttonObject.transform.Find("Chain").gameObject.SetActive(false);

    button.interactable = true;
  }
  private void LockButton(GameObject buttonObject)
  {
    Button button = buttonObject.GetComponent<Button>();

    buttonObject.transform.Find("Heroe").gameObject.GetComponent<Image>().material = (Material) Resources.Load("Materials/TintMaskMaterial", typeof(Material));
    buttonObject.transform.Find("Chain").gameObject.SetActive(true);

    button.interactable = false;
  }
  /// <summary>
  /// Label 2 shows how many defenders are still needed: a count of 1 shows "3", and 4 shows "0".
  /// </summary>
  private void DefendersInfoChanged(int defendersCount)
  {
    bool
      previousState = canPlay;

    if (defendersCount == 4)
      canPlay = true;
    else
      canPlay = false;

    heroesContainerLabel2.GetComponent<Text>().text = (4 - defendersCount).ToString();

    // Animations play only while the window is visible. The lock animation plays only on a drop
    // from allowed to blocked, so counts that stay below 4 do not replay it.
    if (gameObject.activeInHierarchy)
    {
      if (canPlay)
      {
        SkeletonGraphic g = playButton.GetComponent<SkeletonGraphic>();
        g.AnimationState.SetAnimation(0, "locked-to-unlocked", false);

        accum = 0.0f;
      }
      else if (previousState == true && canPlay == false)
      {
        SkeletonGraphic g = playButton.GetComponent<SkeletonGraphic>();
        g.AnimationState.SetAnimation(0, "unlocked-to-locked", false);
      }
    }

    // Set even while hidden; OnEnable applies it again on open.
    playButton.GetComponent<Button>().interactable = canPlay;
  }
}
