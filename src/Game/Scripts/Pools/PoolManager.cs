/*
 * A scene singleton reached through sharedManager(), which returns null until Awake has run. Awake
 * gathers the GameObjectPool components under this object once. The lookups return the first pool
 * whose name or type matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

//Da acceso a los pools (GameObjectPool) que cuelgan de este objeto
public class PoolManager : MonoBehaviour
{
    static PoolManager instance;

    List<GameObjectPool> pools;

    public static PoolManager sharedManager()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        // This collection happens only once, so pools added afterwards are never found. With the
        // default arguments, GetComponentsInChildren also skips inactive children.
        pools = new List<GameObjectPool>(GetComponentsInChildren<GameObjectPool>());
    }

    public GameObjectPool getPoolByName(string poolName)
    {
        return pools.Find(x => x.poolName == poolName);
    }

    public GameObjectPool GetPoolByType(GameObjectPoolData.TypeOfPool type)
    {
        return pools.Find(x => x.type == type);
    }
}
