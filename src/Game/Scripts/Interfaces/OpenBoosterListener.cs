/// <summary>
/// Listener contract: implementers receive a parameterless GetNotification call carrying no data.
/// </summary>
public interface OpenBoosterListener
{
    void GetNotification();
}
