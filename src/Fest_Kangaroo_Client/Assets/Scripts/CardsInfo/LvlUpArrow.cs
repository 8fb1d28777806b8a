/*
 * Shows an upgrade arrow on the parent HeroCard when the owned card count allows an upgrade and
 * the level is below 12. The arrow is tinted by whether the cost can be paid. It refreshes at
 * Start, on every booster broadcast and on every golden-candy change, and OnDestroy removes both
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlUpArrow : MonoBehaviour, OpenBoosterListener
{
    HeroCard parent;
    public GameObject arrow;
    public Image arrowImage;
    public bool canBeUpdated;
    public Color arrowNormalColor;
    public Color arrowWithoutCandiesColor;

    void Start()
    {
        parent = GetComponentInParent<HeroCard>();
        OpenBoosterEventDispacher.Instance.Subscribe(this);
        GetNotification();
        PlayerState.Instance.SubscribeToGoldenCandyChanges(GetNotification);
    }

    public void GetNotification()
    {
        
        if(arrow)
        {
            canBeUpdated = CardLevelController.Instance.CanUpgradeThisCard(parent.type, PlayerState.Instance.inventory.GetCardCount(parent.type));
            arrowImage.color = CardLevelController.Instance.CanPayTheUpgrade(parent.type) ? arrowNormalColor : arrowWithoutCandiesColor;
            arrow.SetActive(canBeUpdated && parent.cardLevel < 12);
        }
    }

    /// <summary>
    /// This overload matches the golden-candy change subscription. The value is ignored and
    /// everything is recomputed.
    /// </summary>
    public void GetNotification(int value)
    {
        GetNotification();
    }

    void OnDestroy()
    {
        OpenBoosterEventDispacher.Instance.Unsubscribe(this);
        PlayerState.Instance.UnsubscribeFromGoldenCandyChanges(GetNotification);
    }
}
