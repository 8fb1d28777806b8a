/*
 * Serializable settings for one hero slot: its card, price and cooldown length.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroSlotInfo
{
    public PlayerState.PlayerInventory.Card.AllCards heroCard;
    public int price;
    public float cooldownTime;
}
