/*
 * Returns go to the named pool; does nothing when go is unset or destroyed.
 */
using UnityEngine;

public class UnspawnCommand : Command
{
	public string poolName;
	public GameObject go;
	#region Command implementation

	public override void Excecute ()
	{
		if(go == null)
        {
            return;
        }
        PoolManager.sharedManager().getPoolByName(poolName).Unspawn(go);
	}
	#endregion
}
