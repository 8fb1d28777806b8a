/*
 * Invokes a UnityEvent set up in the Inspector each time it is executed.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventCommand : Command
{
    public UnityEvent unityEvent;

    #region Command implementation
    public override void Excecute()
    {
        unityEvent.Invoke();
    }
    #endregion
}
