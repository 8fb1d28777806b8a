/// <summary>
/// Player resources: golden candy, gems and lives, with None for no element.
/// </summary>
public enum PlayerElements
{
    GoldenCandy,
    Gems,
    Lives,
    None
}
