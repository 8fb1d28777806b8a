/*
 * Counts the owned power-ups of three types, each seeded at zero in the constructor. Buy adds the
 * given amount and Consume subtracts one. Any type that was not seeded throws KeyNotFoundException
 * when accessed.
 */
using System.Collections.Generic;

public class PlayerPowerUpState
{
    private Dictionary<PowerUpType, int> powerUps;

    public PlayerPowerUpState()
    {
        powerUps = new Dictionary<PowerUpType, int>();
        powerUps.Add(PowerUpType.Ringmaster, 0);
        powerUps.Add(PowerUpType.Lion, 0);
        powerUps.Add(PowerUpType.FortuneTeller, 0);
    }

    public void Buy(PowerUpType powerupType, int amount)
    {
        powerUps[powerupType] += amount;
    }

    public void Consume(PowerUpType powerupType)
    {
        powerUps[powerupType]--;
    }

    public int CheckAmount(PowerUpType powerupType)
    {
        return powerUps[powerupType];
    }
}
