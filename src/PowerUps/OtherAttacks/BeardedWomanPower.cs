/*
 * Lowers the strength of nearby defenders while its own defender is active. Entering defenders are
 * charmed with FallInLove and tracked in defendersAffected. Defenders that arrive while detection
 * is off are charmed later, when their OnActivate fires. Each charmed defender is released through
 * Breakup when it is disabled or when this component is disabled.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BeardedWomanPower : MonoBehaviour
{

    public System.Action<Collider2D> OnCollision;

    private float multiplier = 1.2f;

    public string colliderTag = "Defender";
    public List<DefenderController> defendersAffected = new List<DefenderController>();
    DefenderController defenderController;
    bool detectionEnable;

    void OnEnable()
    {
        detectionEnable = false;
        defenderController = GetComponent<DefenderController>();
        defenderController.OnDefenderEnabled += EnbaleAndDisableCollision;
        // The multiplier grows with the hero's card level, e.g. level 2 gives (2 + 1) × 0.1 = 0.3,
        // which replaces the initial 1.2.
        int level = CardLevelController.Instance.GetHeroLevel(PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady);
        multiplier = ((level + 1) * 0.1f);
    }

    void OnDisable()
    {
        defenderController.OnDefenderEnabled -= EnbaleAndDisableCollision;
        // Walks backwards because Breakup removes each entry from the list it walks.
        for (int i = defendersAffected.Count - 1; i >= 0; i--)
        {
            Breakup(defendersAffected[i]);
        }
        
    }

  
    private void OnTriggerEnter2D(Collider2D other)
    {
        // An empty colliderTag accepts any tag, and other bearers of this power are never charmed.
        if ((colliderTag != "" && !other.gameObject.CompareTag(colliderTag)) || other.gameObject.GetComponent<BeardedWomanPower>() != null)
            return;
        DefenderController defender = other.gameObject.GetComponent<DefenderController>();


        if (!defender) return;
        if (defendersAffected.Contains(defender)) return;
        // While detection is off or the defender is disabled, the charm waits for that defender's
        // OnActivate instead.
        if (detectionEnable && !defender.defenderDisable)
        {
            defendersAffected.Add(defender);
            defender.FallInLove(multiplier);
            defender.OnDefenderEnabled += DefenderBreakUp;
        }
        else
        {
            defender.ResetEvent();
            defender.OnActivate += BeardedWomanPower_OnActivate;
        }

    }

    private void BeardedWomanPower_OnActivate(DefenderController defender)
    {
        // Unsubscribes first, so each registration charms at most once, and skips defenders
        // another source already charmed.
        defender.OnActivate -= BeardedWomanPower_OnActivate;
        if (defender.isInLove) return;
        defendersAffected.Add(defender);
        defender.FallInLove(multiplier);
        defender.OnDefenderEnabled += DefenderBreakUp;
    }

    void Breakup(DefenderController target)
    {
        defendersAffected.Remove(target);
        // The Unity null check skips calling into a defender that has already been destroyed.
        if (target)
        {
            target.OnDefenderEnabled -= DefenderBreakUp;
            target.Breakup(multiplier);
        }
    }

    void DefenderBreakUp(bool enable, DefenderController defender)
    {
        // Only a disable event ends the charm; re-enabling leaves it in place.
        if (enable) return;
        defendersAffected.Remove(defender);
        defender.Breakup(multiplier);
        defender.OnDefenderEnabled -= DefenderBreakUp;
    }


    void EnbaleAndDisableCollision(bool enable, DefenderController defender)
    {
        // Mirrors the enabled state of this component's own defender, which is reported through
        // OnDefenderEnabled.
        detectionEnable = enable;
    }

}
