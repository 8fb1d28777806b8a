/*
 * Runs a placed defender's targeting and attack cycle. EntitiesDetector events add and remove
 * enemy transforms in enemiesList, and the first entry becomes the look-at target. Update drops
 * inactive enemies, and LateUpdate accumulates Chronos Timeline time and starts the attack
 * animation each cooldown. The Spine "Attack" event, hooked by EnableDefender, calls Attack, which
 * fires a "Balls" projectile from the "bullet" bone. isAttacking blocks repeat shots until the
 * animation-complete callback clears it. FallInLove and Breakup adjust a multiplier passed to
 * DefenderManager, and OnDisable frees the platform, spawns an explosion and resets the love
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Chronos;
using Spine.Unity;
using Spine;

public class DefenderController : MonoBehaviour
{
    /// <summary>
    /// A no-op default lets OnActivate be invoked without a null check; ResetEvent restores this
    /// default to drop all subscribers.
    /// </summary>
    public event Action<DefenderController> OnActivate = (a) => { };


    [Header("DefenderInfo")]

    [SerializeField]
    private string defenderName;
    [SerializeField]
    private int defenderLevel;
    [SerializeField]
    private float attackCooldown;
    [SerializeField]
    private float attackDamage;
    [SerializeField]
    private float accumToAttack;
    [SerializeField]
    private float areaSelected;
    [SerializeField]
    private string attackType;
    [SerializeField]
    private float costToBuy;
    [SerializeField]
    private float costToSell;


    [Space(10)]
    [Header("OtherComponents")]

    public List<Transform> enemiesList;
    public EntitiesDetector enemiesDetector;
    private Attack attackManager;
    private Timeline time;
    private Vector3 lastEnemyPosition;


    private DefendersAnimationManager defenderAnimationManager;


    public Action<bool, DefenderController> OnDefenderEnabled;
    public bool defenderDisable = false;
    public bool attackDisable = false;
    public GameObject platform;
    public bool isInLove = false;

    private bool isAttacking = false;

    public Action OnBreakUp;
    public float loveMultiplier = 1;

    // Use this for initialization
    void Start()
    {
        enemiesList = new List<Transform>();
        enemiesDetector.OnEnterEnemy += EnemyDetected;
        enemiesDetector.OnExitEnemy += EnemyLost;
        attackManager = GetComponent<Attack>();
        time = GetComponent<Timeline>();
        defenderAnimationManager = GetComponent<DefendersAnimationManager>();
        // Starting the accumulator full lets the first attack begin as soon as an enemy is
        // detected.
        accumToAttack = attackCooldown;

    }

    private void OnEnable()
    {
        defenderAnimationManager = GetComponent<DefendersAnimationManager>();
        // Paired with the unsubscribe in OnDisable, so re-enabling does not stack handlers.
        defenderAnimationManager.AttackAnimationComplete += OnAttackAnimationComplete;

    }
    private void OnAttackAnimationComplete()
    {
        isAttacking = false;
    }

    private void SpineEvents(AnimationState state, int trackIndex, Spine.Event e)
    {
        string eventName = e.Data.Name;
        if (eventName == "Attack")
        {
            Attack();
        }
    }
    private void OnDisable()
    {

        // Stops LateUpdate and Attack, and leaves EnableDefender able to reactivate the defender
        // later.
        defenderDisable = true;
        if (OnDefenderEnabled != null)
        {
            OnDefenderEnabled(false, this);
        }

        DefenderOnPlatform.Instance.RemoveDefender(this);
        attackDisable = false;
        if (platform != null)
        {
            // Re-enables the platform's collider so it can accept another defender.
            platform.GetComponent<Collider2D>().enabled = true;
            platform.GetComponent<PlatformController>().GoIn(0);

            GameObjectPool pool = null;
            if (PoolManager.sharedManager() != null)
            {
                pool = PoolManager.sharedManager().getPoolByName("Explotion");

            }

            if (pool != null)
            {
                GameObject effect = pool.Spawn(transform.position);

                if (effect != null)
                {
                    effect.transform.Translate(0, 0, -1);
                }
            }

        }
        loveMultiplier = 1;
        isInLove = false;
        transform.Find("InLove").gameObject.SetActive(false);
        platform = null;
        defenderAnimationManager.AttackAnimationComplete -= OnAttackAnimationComplete;

    }

    public void Attack()
    {

        // Skips the shot while the timeline is paused or stopped, or while the defender or its
        // attacks are disabled.
        if (time.timeScale <= 0 || defenderDisable == true || attackDisable == true)
            return;
        if (isAttacking)
        {
            return;
        }


        isAttacking = true;
        Bone bone = GetComponent<SkeletonAnimation>().Skeleton.FindBone("bullet");

        Vector3 posBullet;

        if (bone == null)
        {
            posBullet = transform.position + Vector3.up;
        }
        else
        {
            // Offsets the spawn point by the bone's local position scaled by lossyScale, ignoring
            // rotation; bone (0.5, 2) at scale (2, 2) gives an offset of (1, 4).
            posBullet = transform.position + new Vector3(bone.x * transform.lossyScale.x, bone.y * transform.lossyScale.y, 0);
        }
        attackManager.attackFront = GetComponent<DefendersAnimationManager>().isLookingDown;


        // If the first enemy has gone, the shot still goes to lastEnemyPosition, so an attack
        // animation already under way still fires.
        if (enemiesList.Count > 0 && enemiesList[0] != null && enemiesList[0].gameObject.activeInHierarchy)
        {
            attackManager.Fire("Balls", enemiesList[0].transform.position, posBullet, attackDamage, GetComponent<DefenderManager>().level);
        }
        else
        {
            attackManager.Fire("Balls", lastEnemyPosition, posBullet, attackDamage, GetComponent<DefenderManager>().level);
        }
    }



    public void FillDefenderController(DefenderControllerInfo defenderControllerInfo)
    {
        defenderName = defenderControllerInfo.defenderName;
        defenderLevel = defenderControllerInfo.defenderLevel;
        attackCooldown = defenderControllerInfo.attackCooldown;
        attackDamage = defenderControllerInfo.attackDamage;
        areaSelected = defenderControllerInfo.areaSelected;
        attackType = defenderControllerInfo.attackType;
        costToBuy = defenderControllerInfo.costToBuy;
        costToSell = defenderControllerInfo.costToSell;
    }

    public float GetAttackDamage()
    {
        return attackDamage;
    }

    // Update is called once per frame
    void Update()
    {
        if (enemiesList.Count > 0)
        {
            // Iterates backward because EnemyLost removes entries from the list during the loop.
            for (int i = enemiesList.Count - 1; i >= 0; i--)
            {
                if (!enemiesList[i].gameObject.activeInHierarchy)
                {

                    EnemyLost(enemiesList[i]);
                }
            }
            if (enemiesList.Count > 0)
            {
                lastEnemyPosition = enemiesList[0].transform.position;
            }



        }
    }
    private void LateUpdate()
    {
        if (time.timeScale <= 0 || defenderDisable == true)
            return;



        // Uses timeline delta time, so Chronos time scaling slows or speeds up the cooldown.
        accumToAttack += time.deltaTime;

        if (enemiesList.Count > 0)
        {
            if (accumToAttack >= attackCooldown)
            {
                // Only the animation starts here; damage comes later from the Spine "Attack" event
                // calling Attack. The accumulator resets even if that attack is later blocked.
                defenderAnimationManager.AttackAnimation();

                lastEnemyPosition = enemiesList[0].transform.position;
                accumToAttack = 0;
            }

        }

    }

    private void EnemyDetected(Transform target)
    {
        // Only the first enemy sets the look-at target; later ones wait in the list until earlier
        // ones are lost.
        if (enemiesList.Count == 0 && !attackDisable && !defenderDisable)
        {
            defenderAnimationManager.lookAtObjective = target;
        }
        enemiesList.Add(target);

        ElementOutsideScreen element = target.gameObject.GetComponentInParent<ElementOutsideScreen>();
        if(element != null)
        {
            // Leaving the screen counts as losing the enemy; EnemyLost removes this subscription.
            element.OnGoOutside += EnemyGoOutsideScreen;
        }
    }

    private void EnemyLost(Transform target)
    {
        // Unknown targets are ignored, so repeated loss notifications are harmless.
        if (!enemiesList.Contains(target))
        {
            return;
        }
        enemiesList.Remove(target);

        if (enemiesList.Count > 0 && !attackDisable && !defenderDisable)
        {

            defenderAnimationManager.lookAtObjective = enemiesList[0];
        }
        else
        {
            defenderAnimationManager.lookAtObjective = null;
            defenderAnimationManager.isLookingDown = true;
        }

        ElementOutsideScreen element = target.gameObject.GetComponentInParent<ElementOutsideScreen>();
        if (element != null)
        {
            element.OnGoOutside -= EnemyGoOutsideScreen;
        }
    }


    private void EnemyGoOutsideScreen(object obj)
    {
        GameObject item = (GameObject)obj;
        // Looks up the "FootCollider" child, so removal only happens if that child is the
        // transform the detector added.
        EnemyLost(item.transform.Find("FootCollider").transform);
    }
    public struct DefenderControllerInfo
    {
        public string defenderName;
        public int defenderLevel;
        public float attackCooldown;
        public float attackDamage;
        public float areaSelected;
        public string attackType;
        public float costToBuy;
        public float costToSell;
    }

    public void FallInLove(float loveMultiplier)
    {
        // The defender named "TheBeardedLady" is never affected by love or breakups.
        if (defenderName == "TheBeardedLady")
            return;

        // Multipliers add up; two calls with 0.5 starting from 1 give 2.
        this.loveMultiplier += loveMultiplier;
        GetComponent<DefenderManager>().SetUpgradeMultiplier(this.loveMultiplier);
        isInLove = true;
        transform.Find("InLove").gameObject.SetActive(true);


    }


    public void Breakup( float multiplier)
    {
        if (!isInLove)
            return;

        if (defenderName == "TheBeardedLady")
            return;

        loveMultiplier -= multiplier;
        // Clamped at 1; for example, 2 - 1.5 = 0.5 becomes 1, which ends the in-love state below.
        loveMultiplier = loveMultiplier < 1 ? 1 : loveMultiplier; 
       
        GetComponent<DefenderManager>().SetUpgradeMultiplier(loveMultiplier);
        if (loveMultiplier <= 1)
        {
            isInLove = false;
            transform.Find("InLove").gameObject.SetActive(false);
        }


        // Fires on every breakup that passes the guards, even if the defender remains in love.
        if (OnBreakUp != null)
        {
            OnBreakUp();
        }
    }



    public void DisableDefender()
    {
        // Repeated calls do nothing, so OnDefenderEnabled fires once per transition.
        if (defenderDisable)
        {
            return;
        }
        defenderDisable = true;
        ResetEvent();
        GetComponent<Spine.Unity.SkeletonAnimation>().state.Event -= SpineEvents;
        if (OnDefenderEnabled != null)
        {
            OnDefenderEnabled(false, this);
        }
    }

    public void EnableDefender()
    {
        if (!defenderDisable)
        {
            return;
        }

        defenderDisable = false;
        OnActivate(this);


        // Removing before adding keeps a single Spine event handler across repeated enable cycles.
        GetComponent<Spine.Unity.SkeletonAnimation>().state.Event -= SpineEvents;
        GetComponent<Spine.Unity.SkeletonAnimation>().state.Event += SpineEvents;
        if (OnDefenderEnabled != null)
        {
            OnDefenderEnabled(true, this);
        }
    }

    public void ResetEvent()
    {
        OnActivate = (a) => { };
    }
}
