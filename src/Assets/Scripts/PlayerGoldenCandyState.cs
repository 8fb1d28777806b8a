/// <summary>
/// Holds a player's golden candy balance, which starts at 100. Every change, including that
/// starting value set in the constructor, is reported to the owning PlayerState through
/// PlayerGoldenCandyAmountChanged. Spending checks the balance first and, when it is too low,
/// returns false and leaves the balance unchanged. A pickup adds one and returns true.
/// </summary>
public class PlayerGoldenCandyState
{
    private int goldenCandies;
    private PlayerState context;

    public int GoldenCandies
    {
        get { return goldenCandies; }
    }

    public PlayerGoldenCandyState(PlayerState context)
    {
        this.context = context;
        goldenCandies = 100;

        context.PlayerGoldenCandyAmountChanged(goldenCandies);
    }

    public bool PickedUpAGoldenCandy()
    {
        goldenCandies++;
        context.PlayerGoldenCandyAmountChanged(goldenCandies);
        return true;
    }

    public void BuyGoldenCandies(int amount)
    {
        goldenCandies += amount;
        context.PlayerGoldenCandyAmountChanged(goldenCandies);
    }

    public bool CanIPayThis(int amount)
    {
        return goldenCandies >= amount;
    }

    public bool SpendGoldenCandies(int amount)
    {
        if (!CanIPayThis(amount))
        {
            return false;
        }

        goldenCandies -= amount;
        context.PlayerGoldenCandyAmountChanged(goldenCandies);
        return true;
    }
}
