/// <summary>
/// The kinds of object pool, which PoolManager.GetPoolByType matches against.
/// </summary>
public static class GameObjectPoolData
{
    public enum TypeOfPool
    {
        none,
        candy
    }
}
