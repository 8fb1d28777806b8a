/*
 * Greys out a UI Image during a cooldown by giving it a per-object clone of a tint-mask material
 * and tweening the clone's _GreyHeigth float up to 1 with DOTween. MaterialInstance creates the
 * clone on first use and caches it, so every later call shares it. Start saves the Image's own
 * material so RestoreTargetMaterial can put it back. isInCooldown is set when a tween starts and
 * cleared on completion, GreyItOut or restore, and completion also raises OnCooldownFinish.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TintMaskMaterialController : MonoBehaviour
{
    public Material originalTintMaskMaterial;
    public Image target;
    public Action OnCooldownFinish;

    private Material materialInstance;
    private Material originalTargetMaterial;

    public bool isInCooldown;

	void Start()
	{
		originalTargetMaterial = target.material;
	}

    public Material MaterialInstance
    {
        get
        {
            // Clona um material original, a ideia é que cada objeto
            // tenha o seu próprio material. (pq tintmask funciona assim)
            if (materialInstance != null)
            {
                 return materialInstance;
            }
            
            materialInstance = Instantiate(originalTintMaskMaterial);

            return materialInstance;
        }
    }

    public void StartCooldown(float cooldownTime)
    {
        MaterialInstance.SetFloat("_GreyHeigth", 0.0f);

        target.material = MaterialInstance;

        MaterialInstance
            .DOFloat(1, "_GreyHeigth", cooldownTime)
            .OnComplete(CooldownFinished);

        isInCooldown = true;
    }

    /// <summary>
    /// The second argument is written straight into _GreyHeigth as the starting value, but the
    /// tween still lasts the full cooldownTime. For example, with 10 and 0.5 the value climbs from
    /// 0.5 to 1 over 10 seconds.
    /// </summary>
    public void StartCooldownAt(float cooldownTime, float initialTime)
    {
        MaterialInstance.SetFloat("_GreyHeigth", initialTime);

        target.material = MaterialInstance;

        MaterialInstance
            .DOFloat(1, "_GreyHeigth", cooldownTime)
            .OnComplete(CooldownFinished);

        isInCooldown = true;
    }

    public void GreyItOut()
    {
        MaterialInstance.SetFloat("_GreyHeigth", 1.0f);

        target.material = MaterialInstance;

        isInCooldown = false;
    }

    public void RestoreTargetMaterial()
    {
        isInCooldown = false;

        target.material = originalTargetMaterial;
    }

	private void CooldownFinished()
	{
        isInCooldown = false;

        if (OnCooldownFinish != null)
        {
            OnCooldownFinish();
        }
	}
}
