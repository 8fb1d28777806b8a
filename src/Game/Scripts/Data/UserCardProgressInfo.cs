// The cards progress file Resources/Data/User/cardsProgress.json: created, loaded and saved (InfoContainer,
// Backend, CardLevelController); no script reads a field of it, the card levels and counts live in the backends.
public class UserCardProgressInfo
{
}
