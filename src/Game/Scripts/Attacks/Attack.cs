/*
 * Fires one bullet: it plays attackSound through SoundManager and spawns a bullet from the named
 * pool at origin. It sets up the bullet's AttackManager with the info for attackType and the
 * upgrade level, then AttackAnimation.Launch flies it to target with the damage.
 */
using UnityEngine;

//Dispara las balas de un defensor
public class Attack : MonoBehaviour
{
    [HideInInspector]
    public string attackType;
    [HideInInspector]
    public bool attackFront = true;
    [HideInInspector]
    public AudioClip attackSound;

    public void Fire(string poolName, Vector3 target, Vector3 origin, float damage, int level)
    {
        Singleton<SoundManager>.Instance.PlaySingle(attackSound);

        GameObject bullet = PoolManager.sharedManager().getPoolByName(poolName).Spawn(origin);

        AttackManager attackManager = bullet.GetComponent<AttackManager>();
        attackManager.Init(InfoContainer.Instance.GetAttackInfo(attackType));
        attackManager.SetUpgrade(level, attackFront);

        bullet.GetComponent<AttackAnimation>().Launch(poolName, origin, target, damage, attackFront);
    }
}
