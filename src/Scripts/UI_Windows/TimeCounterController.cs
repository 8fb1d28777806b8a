/// <summary>
/// Declares no members of its own beyond those inherited from UIGameplayCounter.
/// </summary>
public class TimeCounterController : UIGameplayCounter 
{
}
