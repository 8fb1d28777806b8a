/*
 * Calls Upgrade on the assigned defender's DefenderManager; skips when no defender is set.
 */
using UnityEngine;

public class UpgradeDefender : Command
{
    public GameObject defender;

    #region Command implementation

    public override void Excecute ()
    {
        if (defender == null) {
            return;
        }

        defender.GetComponent<DefenderManager> ().Upgrade ();
    }

    #endregion
}
