//Data/User/cardsProgress: los niveles y cantidades de las cartas los guardan los backends
public class UserCardProgressInfo
{
}
