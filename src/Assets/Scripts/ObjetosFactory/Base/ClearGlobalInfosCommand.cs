/*
 * Clears the GlobalInfos on the object tagged GlobalManager when executed.
 */
using UnityEngine;

public class ClearGlobalInfosCommand : Command
{
    #region Command implementation

    public override void Excecute()
    {
        GameObject.FindWithTag("GlobalManager").GetComponent<GlobalInfos>().ClearInfos();
    }
    #endregion
}
