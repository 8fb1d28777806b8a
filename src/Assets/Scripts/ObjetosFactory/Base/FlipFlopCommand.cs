/*
 * Toggles a serialized flag on each execution and fires trueEvent or falseEvent by the new value;
 * starting false, the first call fires trueEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class FlipFlopCommand : Command
{
    [SerializeField]
    bool boolean;

    public UnityEvent trueEvent;

    public UnityEvent falseEvent;

    #region Command implementation

    public override void Excecute()
    {
        boolean = !boolean;
        if (boolean)
        {
            trueEvent.Invoke();
        }
        else
        {
            falseEvent.Invoke();
        }
    }

    #endregion
}
