/// <summary>
/// The three states a booster can be in: open, locked or empty.
/// </summary>
public enum BoosterStatusEnum
{
    Open,
    Locked,
    Empty
}
