/*
 * Tracks the colliders that the child "Area" EntitiesDetector reports entering and leaving. On
 * Hit, it hurts the enemies among them through EnemiesAnimationManager.Hurt and raises OnCollision
 * for each one hurt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Daña a los enemigos que estan dentro del area de impacto ("Area", con su EntitiesDetector)
public class AttackCollision : MonoBehaviour
{
    public Action<Collider2D> OnCollision;

    List<Collider2D> collidersInArea = new List<Collider2D>();

    void Awake()
    {
        EntitiesDetector detector = transform.Find("Area").GetComponent<EntitiesDetector>();
        detector.OnEnterEnemy += (target) => collidersInArea.Add(target.GetComponent<Collider2D>());
        detector.OnExitEnemy += (target) => collidersInArea.Remove(target.GetComponent<Collider2D>());
    }

    void OnEnable()
    {
        // Bullets are reused from their pool, so each enable starts the list empty.
        collidersInArea.Clear();
    }

    public void Hit(float damage, bool splashDamage)
    {
        // Drops colliders that were destroyed or deactivated since entering, and any without an
        // EnemiesAnimationManager above them.
        List<Collider2D> enemies = collidersInArea.FindAll(x => x != null && x.gameObject.activeInHierarchy && x.GetComponentInParent<EnemiesAnimationManager>() != null);

        //Sin splash solo recibe el daño el enemigo mas cercano al impacto
        if (!splashDamage && enemies.Count > 1)
        {
            enemies.Sort((a, b) => Vector3.Distance(a.transform.position, transform.position).CompareTo(Vector3.Distance(b.transform.position, transform.position)));
            // For example, with enemies 0.4 and 0.9 away, only the 0.4 one stays.
            enemies.RemoveRange(1, enemies.Count - 1);
        }

        foreach (Collider2D collider in enemies)
        {
            collider.GetComponentInParent<EnemiesAnimationManager>().Hurt(damage);

            if (OnCollision != null)
                OnCollision(collider);
        }
    }
}
