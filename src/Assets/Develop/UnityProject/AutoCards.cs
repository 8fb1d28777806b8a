/*
 * Grants 200 of every AllCards value except gems and none to the shared PlayerState inventory.
 */
using System;
using UnityEngine;

public class AutoCards : MonoBehaviour
{
    public void PlayAutoCards()
    {
        var cards = Enum.GetValues(typeof(PlayerState.PlayerInventory.Card.AllCards)).Length;
        for ( int i = 0 ; i < cards ; i++ )
        {
            // Each loop index is cast back to an AllCards value, so indexes 0 to count minus one
            // are covered.
            if ( i != (int)PlayerState.PlayerInventory.Card.AllCards.gems && i != (int)PlayerState.PlayerInventory.Card.AllCards.none )
            {
                PlayerState.Instance.inventory.AddCards(200, (PlayerState.PlayerInventory.Card.AllCards)i);
            }
        }
    }
}
