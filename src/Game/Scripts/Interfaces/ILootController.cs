/// <summary>
/// Declares one parameterless Initialize call that loot controllers implement.
/// </summary>
public interface ILootController
{
    void Initialize();
}
