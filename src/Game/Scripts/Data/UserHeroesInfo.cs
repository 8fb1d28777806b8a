//Heroes que ofrece el selector (Data/User/Heroes)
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
