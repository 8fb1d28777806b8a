/*
 * Writes the "owned / needed" card count under the parent HeroCard. It turns CanUpdateColor when
 * HeroCard.CanBeUpdated holds, and stays baseColor otherwise. Like LvlUpArrow, it refreshes at
 * Start, on booster broadcasts and on golden-candy changes, and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlUpGUI : MonoBehaviour, OpenBoosterListener
{
    HeroCard parent;
    public Color baseColor;
    public Color CanUpdateColor;
    public Text Numbers;
    int cardsCount;
    int CardsNeeded;

    public void GetNotification()
    {
        if(Numbers != null)
        {
            PlayerState.PlayerInventory inventory = PlayerState.Instance.inventory;
            cardsCount = inventory.GetCardCount(parent.type);
            CardsNeeded = CardLevelController.Instance.CardsNeededToUpgradeThisCard(parent.type);
            // A needed count of -1 is treated as the max-level marker. For example, 5 cards owned
            // of 10 needed shows "5 / 10", while -1 shows "MaxLevel".
            if (CardsNeeded == -1) {
                 Numbers.text = "MaxLevel";
                Numbers.color = baseColor;
            }
            else
            {
                Numbers.text = cardsCount.ToString() + " / " + CardsNeeded.ToString();
                if (parent.CanBeUpdated)
                {
                    Numbers.color = CanUpdateColor;
                } else
                {
                    Numbers.color = baseColor;
                }
            }
            
        }
    }

    /// <summary>
    /// This overload only exists to fit the golden-candy callback. The amount is unused.
    /// </summary>
    void GetNotification(int value)
    {
        GetNotification();
    }

    void Start()
    {
        parent = GetComponentInParent<HeroCard>();
        OpenBoosterEventDispacher.Instance.Subscribe(this);
        GetNotification();
        PlayerState.Instance.SubscribeToGoldenCandyChanges(GetNotification);
    }

    void OnDestroy()
    {
        OpenBoosterEventDispacher.Instance.Unsubscribe(this);
        PlayerState.Instance.UnsubscribeFromGoldenCandyChanges(GetNotification);
    }
}
