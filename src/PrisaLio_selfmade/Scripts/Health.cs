/*
 * Tracks a hit-point value and notifies listeners. OnHealthChange receives full and current health
 * after Init and after each Hurt, and OnDead fires once, the first time health drops to zero or
 * below.
 */
using UnityEngine;
using System;
using Services;

public class Health : MonoBehaviour
{
    public Action<float, float> OnHealthChange;
    public Action<GameObject> OnDead;

    public float fullHealth = 1f;
    public float health = 1f;
    /// <summary>
    /// Reset by Init, so a re-initialised object can die again.
    /// </summary>
    private bool alreadyDead = false;
    public void Init(float health)
    {
        fullHealth = health;
        this.health = health;
        alreadyDead = false;

        if (OnHealthChange != null) OnHealthChange.Invoke(fullHealth, this.health);
    }
    public void Hurt(float damage)
    {
        // Not clamped: 1 health hurt by 3 becomes -2, and that value is passed to OnHealthChange.
        health -= damage;
        if(health <= 0 && !alreadyDead)
        {
            alreadyDead = true;
            if (OnDead != null) OnDead.Invoke(this.gameObject);
        }

        if (OnHealthChange != null) OnHealthChange.Invoke(fullHealth, health);
    }
}
