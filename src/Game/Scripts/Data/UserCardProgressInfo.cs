// The cards progress file Resources/Data/User/cardsProgress.json (InfoContainer); the card levels and counts
// are kept by the backends.
public class UserCardProgressInfo
{
}
