/*
 * Spawns loot objects from a named pool through the Chronos Timeline cached in Start, so each
 * spawn is registered together with an undo delegate that unspawns it. An empty pool name or a
 * zero-vector position falls back to the inspector defaults.
 */
using Chronos;
using UnityEngine;

public class ThrowLoots : MonoBehaviour
{
    private Timeline time;

    private void Start()
    {
        time = GetComponent<Timeline>();
    }

    public int dispatchedLote = 3;
    public string poolName = "";
    public Vector3 positionToThrow = Vector3.zero;

    public void ThrowLoot(string poolName, Vector3 position, int quantity)
    {
        if (poolName == "")
        {
            poolName = this.poolName;
        }

        if (position == Vector3.zero)
        {
            position = positionToThrow;
        }


        // Registers one Do occurrence per unit of quantity, so a quantity of zero or less spawns
        // nothing.
        for (int i = 0; i < quantity; i++)
        {
            time.Do(true,
                () =>
                {
                    GameObject g = PoolManager.sharedManager().getPoolByName(poolName).Spawn(position);
                    g.GetComponent<ILootController>().Initialize();
                    return g;
                },
                (g) => { PoolManager.sharedManager().getPoolByName(poolName).Unspawn(g); }
            );
        }
    }
}
