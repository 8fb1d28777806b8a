// Which heroes the selector offers, read by Services.Json from Resources/Data/User/Heroes.json (HeroesSelectorManager).
public class UserHeroesInfo
{
    public bool strongman;
    public bool beardedLady;
    public bool magician;
    public bool mime;
    public bool elephant;
    public bool monkey;
    public bool fireblower;
    public bool juggler;
}
