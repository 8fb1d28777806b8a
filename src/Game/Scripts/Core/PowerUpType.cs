/// <summary>
/// The three power-up kinds: Ringmaster, Lion and FortuneTeller.
/// </summary>
public enum PowerUpType
{
    Ringmaster,
    Lion,
    FortuneTeller
}
