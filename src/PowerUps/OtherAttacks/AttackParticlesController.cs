/*
 * Plays one of several tiers of particle effects for an attack. ChangeParticleLevel picks a tier
 * and starts its attack particles, Impact stops those and starts the tier's impact particles, and
 * Update invokes EndAttack once both have stopped and emptied. activeParticlesSystem is only set
 * by ChangeParticleLevel, so it must run before Update or Impact touch it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AttackParticlesController : AttackAnimationController {
    
    public List<Upgrades> upgradesParticles;
    Upgrades activeParticlesSystem;


    public override void Init(bool front)
    {

    }

    void Update()
    {
        // Nothing is checked until a listener is attached to EndAttack.
        if (EndAttack == null)
            return;
        
        // A tier with no impact system never passes this test, so EndAttack is not invoked for it.
        if (
            activeParticlesSystem.impact != null && 
            !activeParticlesSystem.impact.isPlaying &&
            activeParticlesSystem.impact.particleCount <= 0 &&
            !activeParticlesSystem.attack.isPlaying &&
            activeParticlesSystem.attack.particleCount <= 0
            )
            EndAttack.Invoke();
    }

    public override void Impact()
    {
        if (activeParticlesSystem.attack != null)
            activeParticlesSystem.attack.Stop();

        if (activeParticlesSystem.impact != null)
        {
            activeParticlesSystem.impact.gameObject.SetActive(true);
            activeParticlesSystem.impact.Play();
        }
    }

    public bool ChangeParticleLevel(int level)
    {
        // A level past the last tier is refused and leaves the current tier playing.
        if (level >= upgradesParticles.Count)
            return false;

        // Each tier is stopped and hidden first, so only the chosen one stays active.
        for (int i = 0; i < upgradesParticles.Count; i++)
        {
            upgradesParticles[i].attack.Stop();
            upgradesParticles[i].attack.gameObject.SetActive(false);
            if (upgradesParticles[i].impact != null)
            {
                upgradesParticles[i].impact.Stop();
                upgradesParticles[i].impact.gameObject.SetActive(false);
            }
        }

        activeParticlesSystem = upgradesParticles[level];
        activeParticlesSystem.attack.gameObject.SetActive(true);
        activeParticlesSystem.attack.Play();

        return true;
    }

    [System.Serializable]
    public class Upgrades
    {
        public ParticleSystem attack;
        public ParticleSystem impact;
    }
}
