using System;
using UnityEngine;

//Caramelos del jugador dentro de un stage
public class Wallet : MonoBehaviour
{
    public int money;
    public int maxMoney = 100;

    public Action<int> valueChange;

    public void SetMoney(int amount)
    {
        money = Mathf.Clamp(amount, 0, maxMoney);

        if (valueChange != null)
            valueChange(money);
    }

    public void AddMoney(int amount)
    {
        SetMoney(money + amount);
    }

    public void SpendMoney(int amount)
    {
        SetMoney(money - amount);
    }

    //Precio en caramelos de algo que cuesta "cost"
    public int CalculateCost(int cost)
    {
        return cost;
    }

    public void BuyDefender(int cost)
    {
        SpendMoney(CalculateCost(cost));
    }
}
