/*
 * Command that logs its debugText to the console when executed.
 */
using UnityEngine;

public class DebugGesture : Command
{
    public string debugText = "Debug";

    #region Command implementation

    public override void Excecute()
    {
        Debug.Log(debugText);
    }
    #endregion
}
