/*
 * Spawns dropCount objects from a named pool at the dropper's position. A cooldown timer, counted
 * down each frame by Update, limits how often this runs, and maxDrops can cap the number of
 * spawning calls.
 */
using UnityEngine;

[System.Serializable]
public class DropFromPool : Command
{
    public string poolName;
    public int dropCount;
    public int maxDrops;
    public float cooldown;
    public Transform dropper;

    private int index;
    private float timer;

    void Start()
    {

    }

    public void Update()
    {
        timer -= Time.deltaTime;
    }

    #region implemented abstract members of Command

    public override void Excecute()
    {
        if (timer <= 0)
        {
            // A maxDrops of zero or less means no cap; with maxDrops 3, only the first three
            // off-cooldown calls spawn. The cooldown restarts even when the cap blocks spawning.
            if (maxDrops <= 0 || ++index <= maxDrops)
            {
                for (int i = 0; i < dropCount; i++)
                {
                    PoolManager.sharedManager().getPoolByName(poolName).Spawn(dropper.position);
                }
            }
            timer = cooldown;
        }
    }
    #endregion
}
