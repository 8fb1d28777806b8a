/*
 * Shows the player's lives as a sprite and a minute:second timer. Two handlers subscribed to
 * PlayerState life changes swap the sprite by lives count and switch between the timer and a
 * "full" label at maximum lives. Update refreshes the timer only below maximum, and OnDestroy
 * removes both handlers.
 */
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;

public class LifeCounterController : UIGameplayCounter
{
  public Sprite[] counterList;

  public Image counterImage = null;

  public Text minutes = null;
  public Text colon = null;
  public Text seconds = null;
  public Text fullLabel = null;

  private PlayerState playerState;
  private TimeCounter counter;

  /// <summary>
  /// Tracks whether the full label is showing, so the counter is restored only when lives leave the
  /// maximum.
  /// </summary>
  private bool playerHasMaxLives = false;

  private int livesPreviousAmount;

  public System.Func<int> InitialStateGetter = null;

  private Spine.AnimationState animationState;
  private SkeletonGraphic skeletonGraphic;

  private void Awake()
  {
    playerState = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<PlayerState>();
    counter = new TimeCounter(playerState, minutes, seconds, new MinuteSeconds());

    // Fills the timer texts before the first Update.
    counter.UpdateCounterValues();

    playerState.SubscribeToLifeChanges(PlayerLivesChanged);
    // Called once directly so the labels match the current lives without waiting for a change.
    PlayerLivesChanged(playerState.GetPlayerLives());


    skeletonGraphic = GetComponent<SkeletonGraphic>();
    animationState = skeletonGraphic.AnimationState;

    livesPreviousAmount = playerState.GetPlayerLives();

    playerState.SubscribeToLifeChanges(UpdateLivesCounter);
    UpdateLivesCounter(playerState.livesState.CurrentLives);
  }

  public void Show()
  {
  }
  public void Hide()
  {
  }

  private void UpdateLivesCounter(int livesCount)
  {
    if (counterImage != null)
    {
      // The lives count is used as an index, so counterList needs a sprite for each count from 0
      // up, for example counterList[3] for three lives.
      counterImage.sprite = counterList[livesCount];
    }
  }
  private void PlayerLivesChanged(int newAmountOfLives)
  {
    if (playerState.PlayerHasMaxLives()) {
      HideCounterShowFullLabel();
      playerHasMaxLives = true;
    } else {
      if (playerHasMaxLives) {
        playerHasMaxLives = false;
        HideFullLabelShowCounter();
      }
    }
  }
  private void HideCounterShowFullLabel() {
    colon.gameObject.SetActive(false);
    counter.SetActive(false);
    fullLabel.gameObject.SetActive(true);
  }
  private void HideFullLabelShowCounter() {
    fullLabel.gameObject.SetActive(false);
    colon.gameObject.SetActive(true);
    counter.SetActive(true);
  }

  private void Update()
  {
    if (playerHasMaxLives)
      return;

    counter.UpdateCounterValues();
  }

  private void OnDestroy() {
    if (playerState != null) {
      playerState.UnsubscribeFromLifeChanges(PlayerLivesChanged);
      playerState.UnsubscribeFromLifeChanges(UpdateLivesCounter);
    }
  }
}
