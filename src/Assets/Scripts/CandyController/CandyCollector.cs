/*
 * Keeps a collector subscribed to the candy pool while it is enabled, and sends candies toward it
 * once their loot animation has finished. Start fetches the pool, and OnEnable resets the scale
 * and then waits in a coroutine until that pool exists before StartCollect runs. StartCollect
 * hooks the pool's spawn and unspawn events and walks the candies that are already active.
 * Finished candies go straight to hatPosition, while the others get AutoCollectCandy attached to
 * their completion event. OnDisable calls EndCollect, which unhooks everything and shrinks the
 * object before deactivating it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CandyCollector : MonoBehaviour
{

    private GameObjectPool pool;
    private int candiesInScreen;
    public GameObject hatPosition = null;
    private Vector3 originalScale;

    private void Awake()
    {
        originalScale = transform.localScale;
    }

    private void OnEnable()
    {
        // Kill any shrink tween left over from EndCollect so it cannot complete later and
        // deactivate the object again, then restore the scale captured in Awake.
        DOTween.Kill(transform);
        transform.localScale = originalScale;

        StartCoroutine(PosStart());
    }

    private IEnumerator PosStart()
    {
        // On the first activation OnEnable can run before Start has assigned pool, so collection
        // waits until the pool is set.
        yield return new WaitUntil(() => pool != null);
        StartCollect();
    }

    // Use this for initialization
    void Start()
    {
        pool = PoolManager.sharedManager().GetPoolByType(GameObjectPoolData.TypeOfPool.candy);
    }

    private void OnDisable()
    {
        EndCollect();
    }

    public void StartCollect()
    {
        // Removing before adding leaves exactly one subscription, even when StartCollect runs
        // repeatedly, for example through TimeToGetCandies.
        pool.OnGameobjectSpawned -= CollectCandy;
        pool.OnGameobjectSpawned += CollectCandy;

        pool.OnGameobjectUnspawned -= UnspawnCandy;
        pool.OnGameobjectUnspawned += UnspawnCandy;

        candiesInScreen = 0;
        // The collector's world position is assigned as the hat's local position, and the hat is
        // then shifted -90 along world Z.
        hatPosition.transform.localPosition = transform.position;
        hatPosition.transform.Translate(0, 0, -90, Space.World);
        GameObject _candy;
        for (int i = 0; i < pool.poolObjects.Count; i++)
        {
            _candy = pool.poolObjects[i];
            if (_candy.activeInHierarchy)
            {
                // Counts active candies; UnspawnCandy decrements this each time the pool unspawns
                // one.
                candiesInScreen++;

                if (_candy.GetComponent<LootAnimation>().lootAnimationCompleted)
                {
                    // Candies that have already landed fly to hatPosition, while later ones are
                    // sent by AutoCollectCandy to the collector's own transform.
                    _candy.GetComponent<CandyController>().SetCandyCounter(hatPosition.transform, true);
                }
                else
                {
                    _candy.GetComponent<LootAnimation>().OnCompleteLootAnimation -= AutoCollectCandy;
                    _candy.GetComponent<LootAnimation>().OnCompleteLootAnimation += AutoCollectCandy;
                }
            }
        }
    }

    public void EndCollect()
    {
        pool.OnGameobjectSpawned -= CollectCandy;
        pool.OnGameobjectUnspawned -= UnspawnCandy;

        for (int i = 0, lenght = pool.poolObjects.Count; i < lenght; i++)
        {
            // Skips pool entries that have been destroyed.
            if (pool.poolObjects[i])
            {
                pool.poolObjects[i].GetComponent<LootAnimation>().OnCompleteLootAnimation -= AutoCollectCandy;
            }
        }


        // Shrinks to zero over 0.2 s and only then deactivates the object.
        transform.DOScale(Vector3.zero, .2f).OnComplete(delegate {
            gameObject.SetActive(false);
        });
    }

    public void CollectCandy(GameObject candy)
    {
        // Freshly spawned candies are not collected immediately; they are collected when their
        // loot animation completes.
        candy.GetComponent<LootAnimation>().OnCompleteLootAnimation -= AutoCollectCandy;
        candy.GetComponent<LootAnimation>().OnCompleteLootAnimation += AutoCollectCandy;


    }

    public void UnspawnCandy(GameObject candy)
    {
        candiesInScreen--;
    }

    public void AutoCollectCandy(GameObject candy)
    {
       
        candy.GetComponent<CandyController>().SetCandyCounter(transform, true);
    }

    public void TimeToGetCandies(GameObject obj)
    {

      
        StartCollect();
    }
}
