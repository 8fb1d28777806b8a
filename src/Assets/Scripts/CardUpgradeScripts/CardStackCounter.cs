/*
 * Shows a stack count one below the amount reported through the base class's change subscription,
 * floored at zero, and subscribes only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardStackCounter : PowerUpCardDisplay
{

    void Start()
    {
   
    }

    private void OnEnable()
    {
        CheckForPlayerState();
        SubscribeToChanges(UpdateStackCounter);
    }

    private void OnDisable()
    {
        UnsubscribeFromChanges(UpdateStackCounter);
    }

    /// <summary>
    /// Example: an amount of 3 shows 2, while 1 and 0 both show 0.
    /// </summary>
    protected void UpdateStackCounter(int newAmount) {
        newAmount--;
        if (newAmount < 0) {
            newAmount = 0;
        }
        UpdateCounter(newAmount);
    }
}
