/*
 * Keeps the player's life count and a countdown that adds one life every 1800 seconds while the
 * count is below the maximum of four. The constructor restores the countdown and the lives from
 * the PlayerState's saved values. On the first run it instead starts with one life and writes that
 * back to Backend. Update must be called with the elapsed seconds, and each change in the count is
 * pushed to PlayerLivesAmountChanged.
 */
using UnityEngine;

public class PlayerLivesState
{
    private PlayerState context;
    private int currentLives;
    private int maxLives;
    private float timeBetweenLifeIncrement;
    private float timeCounter;

    public int CurrentLives
    {
        get { return currentLives; }
    }

    public int MaxLives
    {
        get { return maxLives; }
    }

    public float TimeBetweenLifeIncrement
    {
        get { return timeBetweenLifeIncrement; }
    }

    public float TimeCounter
    {
        get { return timeCounter; }
    }

    public PlayerLivesState(PlayerState context)
    {
        maxLives = 4;
        // A negative saved time means none is stored, so the full 1800-second wait is used.
        timeCounter = context.GetLastTime() < 0 ? 1800f : context.GetLastTime();
        if (Backend.Instance.IsFirstOneLive())
        {
            currentLives = 1;
            Backend.Instance.SetFirstOneLive(0);
            Backend.Instance.SetLastTimeAndLives(timeCounter, currentLives);
        }
        else
        {
            // A negative saved life count is treated as 0.
            currentLives = context.GetLastLiveOnUnity() < 0 ? 0 : context.GetLastLiveOnUnity();
        }

        timeBetweenLifeIncrement = 1800f;
        this.context = context;
    }

    public void BuyLives(int amount)
    {
        if (PlayerHasMaxLives())
        {
            return;
        }

        currentLives += amount;

        // Example: 3 lives plus 2 gives 5, which is capped to 4.
        if (currentLives > maxLives)
        {
            currentLives = maxLives;
        }

        context.PlayerLivesAmountChanged(currentLives);
    }

    public void MaxOutLives()
    {
        // Buys exactly the missing lives, which sets the count to the maximum.
        BuyLives(maxLives - currentLives);
    }

    public void Update(float deltaTime)
    {
        if (currentLives < maxLives)
        {
            // The countdown only runs below the maximum, so at full lives the timer holds its
            // current value.
            timeCounter -= deltaTime;
            CheckForLifeIncrement();
        }
    }

    public bool PlayerHasMaxLives()
    {
        return currentLives == maxLives;
    }

    private void CheckForLifeIncrement()
    {
        if (timeCounter <= 0)
        {
            // The counter restarts at the full interval, and any time by which this frame overshot
            // zero is not carried over.
            timeCounter = timeBetweenLifeIncrement;
            PlayerGainedALife();
        }
    }

    private void PlayerGainedALife()
    {
        currentLives++;

        context.PlayerLivesAmountChanged(currentLives);
    }

    public void PlayerLostALife()
    {
        currentLives--;
        
        context.PlayerLivesAmountChanged(currentLives);
    }
}
