/*
 * Flies a bullet from origin to target on its Chronos timeline, lifting it by animationCurve as it
 * progresses and optionally turning it to face its motion. Launch resets the state and starts the
 * bullet's AttackAnimationController. On the frame after arrival, Update calls Impact and
 * AttackCollision.Hit once. When the controller calls EndAttack, OnEndAttack returns this object
 * to the pool named at launch.
 */
using UnityEngine;

//Lleva la bala del defensor al objetivo siguiendo la curva (altura segun el avance) y la hace impactar
public class AttackAnimation : MonoBehaviour
{
    [HideInInspector]
    public AnimationCurve animationCurve;
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public bool bulletRotationEnabled;
    [HideInInspector]
    public bool splashDamage;
    [HideInInspector]
    public GameObject bullet;

    Chronos.Timeline time;
    AttackAnimationController controller;
    string poolName;
    Vector3 origin;
    Vector3 target;
    float damage;
    float progress;
    bool flying;

    void Awake()
    {
        time = GetComponent<Chronos.Timeline>();
    }

    public void Launch(string poolName, Vector3 origin, Vector3 target, float damage, bool front)
    {
        this.poolName = poolName;
        this.origin = origin;
        // The target takes origin's z, so the flight stays at one depth.
        this.target = new Vector3(target.x, target.y, origin.z);
        this.damage = damage;
        progress = 0;
        flying = true;

        controller = bullet.GetComponent<AttackAnimationController>();
        controller.Init(front);
    }

    void Update()
    {
        if (!flying)
            return;

        //Impacta un frame despues de llegar, cuando el area ya detecto a los enemigos que estan ahi
        if (progress >= 1)
        {
            flying = false;
            controller.EndAttack = OnEndAttack;
            controller.Impact();
            GetComponent<AttackCollision>().Hit(damage, splashDamage);
            return;
        }

        float distance = Vector3.Distance(origin, target);
        // Each frame adds speed × deltaTime / distance, so a flight lasts distance / speed
        // seconds: 6 units at speed 12 take 0.5 s. A zero distance lands at once.
        progress = distance > 0 ? Mathf.Min(1, progress + speed * time.deltaTime / distance) : 1;

        Vector3 position = Vector3.Lerp(origin, target, progress) + Vector3.up * animationCurve.Evaluate(progress);
        Vector3 direction = position - transform.position;
        if (bulletRotationEnabled && direction != Vector3.zero)
        {
            bullet.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
        transform.position = position;
    }

    void OnEndAttack()
    {
        // Clearing the callback stops a reused bullet from being unspawned twice.
        controller.EndAttack = null;
        PoolManager.sharedManager().getPoolByName(poolName).Unspawn(gameObject);
    }
}
