/*
 * Spawns and returns pooled objects through the shared PoolManager, recording each as a Chronos
 * Timeline occurrence so rewinding undoes it: a rewound return respawns at the saved position, and
 * a rewound spawn unspawns the object.
 */
using UnityEngine;
using Chronos;

public class EntityFactory : MonoBehaviour
{
    protected static EntityFactory sharedInstance;
    public PoolManager poolManager;
    Timeline time;

    public static EntityFactory sharedEntityFactory()
    {
        if (sharedInstance == null)
        {
            // Start is called here so that poolManager and time are set even when this lookup runs
            // before Unity has called Start.
            sharedInstance = FindObjectOfType<EntityFactory>();
            sharedInstance.Start();
            return sharedInstance;
        }
        else
        {
            return sharedInstance;
        }
    }

    void Start()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }
        if (poolManager == null)
        {
            poolManager = GetComponent<PoolManager>();
        }
        time = GetComponent<Timeline>();
    }

    public void returnObject(GameObject gameObject, string poolName)
    {
        // Null or already inactive objects are skipped, so nothing is unspawned or recorded twice.
        if (gameObject == null || gameObject.activeSelf == false)
        {
            return;
        }
        time.Do(true,
            () =>
            {
                PoolManager.sharedManager().getPoolByName(poolName).Unspawn(gameObject);
                // This position goes to the rewind action, which spawns a replacement there.
                return gameObject.transform.position;
            }, (position) =>
            {
                PoolManager.sharedManager().getPoolByName(poolName).Spawn(position);
            });
    }

    public GameObject spawnObject(string poolName)
    {
        GameObject objectSpawned = null;
        time.Do(true,
            () =>
            {
                objectSpawned = PoolManager.sharedManager().getPoolByName(poolName).Spawn();
                return objectSpawned;
            }, (newObject) =>
            {
                PoolManager.sharedManager().getPoolByName(poolName).Unspawn(newObject);
            });
        // objectSpawned is assigned inside the forward action, which Do runs when called.
        return objectSpawned;
    }
}
