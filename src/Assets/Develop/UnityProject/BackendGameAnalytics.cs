/*
 * Sends GameAnalytics design events for card usage, card upgrades and level progression, building
 * colon-separated event ids from static prefixes. Every public method calls GA_INI first, and a
 * static flag makes GameAnalytics.Initialize run only once, whether Start or an earlier static
 * call triggers it.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class BackendGameAnalytics : MonoBehaviour
{
    //GA Design
    static readonly string GA_CARDS = "Cards";
    /// <summary>
    /// Resolves to "Cards:MostUsedCards"; each card name is appended as a further segment.
    /// </summary>
    static readonly string GA_CARDS_MOSTUSED = string.Format("{0}:MostUsedCards", GA_CARDS);
    static readonly string GA_CARDS_MOSTUPGRADED = string.Format("{0}:MostUpgradedCards", GA_CARDS);

    public static bool GAInitializated = false;

    static readonly string GA_LEVELPROGRESSION = "Level Progression";
    static readonly string GA_LEVELPROGRESSION_LEVEL = string.Format("{0}:Level", GA_LEVELPROGRESSION);
    static readonly string GA_LEVELPROGRESSION_GEMS = string.Format("{0}:Gems", GA_LEVELPROGRESSION);
    static readonly string GA_LEVELPROGRESSION_GOLDENCANDIES = string.Format("{0}:GoldenCandies", GA_LEVELPROGRESSION);
    
    private void Start()
    {
        GA_INI();
    }

    static void GA_INI()
    {
        // The flag is set before Initialize, so every later call returns here.
        if(GAInitializated)
            return;
        
        GAInitializated = true;
        
        //Initialize GameAnalytics on startup
        GameAnalytics.Initialize();
    }

    public static void GA_MostUsedCards(params string[] cards)
    {
        GA_INI();
        
        for(int i = 0; i < cards.Length; i++)
        {
            // Gems and none are skipped by comparing their enum names, so only real cards are
            // counted.
            if(cards[i] == PlayerState.PlayerInventory.Card.AllCards.gems.ToString() || cards[i] == PlayerState.PlayerInventory.Card.AllCards.none.ToString())
                continue;

            GameAnalytics.NewDesignEvent($"{GA_CARDS_MOSTUSED}:{cards[i]}");
        }
    }

    public static void GA_MostUpgradedCards(string card)
    {
        GA_INI();
        
        GameAnalytics.NewDesignEvent($"{GA_CARDS_MOSTUPGRADED}:{card}");
    }

    public static void GA_LevelProgression(string level)
    {
        GA_INI();
        
        // For level "3" the id becomes "Level Progression:Level:level3".
        GameAnalytics.NewDesignEvent($"{GA_LEVELPROGRESSION_LEVEL}:{"level"+level}");
    }

    public static void GA_LevelProgression_Currency(string level, int gems, int goldenCandies)
    {
        GA_INI();
        
        // Two events carry the gem and golden candy counts as event values under per-level ids.
        GameAnalytics.NewDesignEvent($"{GA_LEVELPROGRESSION_GEMS}:{"level"+level}", gems);
        GameAnalytics.NewDesignEvent($"{GA_LEVELPROGRESSION_GOLDENCANDIES}:{"level"+level}", goldenCandies);
    }

}
