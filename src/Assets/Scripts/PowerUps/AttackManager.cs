/*
 * Sets up an attack object from an AttacksInfo.AttackInfo record. Init picks either a Spine
 * skeleton child or a particle prefab as the visible bullet, applies upgrade level 0, copies
 * motion and damage settings into the AttackAnimation component, then swaps the components it
 * added by type name. extraComponentsAttached carries the names added by the last Init, so the
 * next Init can remove them first. SetUpgrade reads info, so Init has to run before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackManager : OEAManager<AttacksInfo.AttackInfo>
{
    [HideInInspector]
    public GameObject bullet;
    public string infoName;
    /// <summary>
    /// Names of components added by the last AttachExtraComponents call; it starts empty, so the
    /// first detach does nothing.
    /// </summary>
    string[] extraComponentsAttached = new string[] { };

    public override void Build(){
        
    }

    public override void Init(AttacksInfo.AttackInfo info)
    {
        this.info = info;
        if (info != null)
        {
            infoName = info.name;

            if (info.spine)
                SetSkeletonDataAsset();
            else
                SetParticlesObject();

            SetUpgrade(0, true);

            //Setear velocidad de proyectil
            GetComponent<AttackAnimation>().animationCurve = new AnimationCurve(this.info.attackCurveFrames.ToArray());
            GetComponent<AttackAnimation>().speed = this.info.speed;
            GetComponent<AttackAnimation>().bulletRotationEnabled = this.info.bulletRotationEnabled;
            GetComponent<AttackAnimation>().splashDamage = this.info.splashDamage;
            // Components from the previous Init are removed before the new list is added, so
            // reinitialising with another info does not keep the old ones.
            DetachExtraComponents(extraComponentsAttached);

            List<string> list = new List<string>();
            for (int j = 0; j < info.extraComponents.Count; j++)
            {
                list.Add(info.extraComponents[j].name);
            }
            AttachExtraComponents(list.ToArray());
        }
    }

    /// <summary>
    /// Level is zero-based while skin names are one-based: level 0 with front true selects
    /// "level1-front", and level 2 with front false selects "level3-back". The Area child is scaled
    /// only when impactArea has an entry for that level; an areaSize of 2 gives a scale of (2, 2,
    /// 0).
    /// </summary>
    public void SetUpgrade(int level, bool front = true)
    {
        if (info.spine)
        {
            var skinSpine = GetComponentInChildren<ChangeSpineAnimationSkin>();
            if (front)
                skinSpine.ChangeSkin("level" + (level + 1) + "-front");
            else
                skinSpine.ChangeSkin("level" + (level + 1) + "-back");
        }
        else
        {
            GetComponentInChildren<AttackParticlesController>().ChangeParticleLevel(level);
        }

        if (level < info.impactArea.Count)
        {
            transform.Find("Area").localScale = new Vector3(info.impactArea[level].areaSize, info.impactArea[level].areaSize, 0);
        }
    }

    public void SetSkeletonDataAsset()
    {
        // The particle child is destroyed while the Spine child is only toggled, so both setup
        // paths can find the Spine child again later.
        GameObject particlesObject = FindChildWithTag(transform, "ParticlesAttack");
        if (particlesObject != null)
        {
            Destroy(particlesObject);
        }

        GameObject skeletonObject = FindChildWithTag(transform, "SkeletonAttack");
        skeletonObject.SetActive(true);
        Spine.Unity.SkeletonDataAsset asset = (Spine.Unity.SkeletonDataAsset)Resources.Load(info.skeletonDataAsset, typeof(Spine.Unity.SkeletonDataAsset));

        GetComponentInChildren<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = asset;
        // Initialize(true) rebuilds the skeleton from the newly assigned data asset.
        GetComponentInChildren<Spine.Unity.SkeletonAnimation>().Initialize(true);
        GetComponent<AttackAnimation>().bullet = skeletonObject;
    }
    public void SetParticlesObject()
    {
        GameObject skeletonObject = FindChildWithTag(transform, "ParticlesAttack");
        if (skeletonObject != null)
        {
            // Destroy takes effect at the end of the frame, so the old particle object is hidden
            // at once.
            skeletonObject.SetActive(false);
            Destroy(skeletonObject);
        }

        skeletonObject = null;

        // A fresh particle prefab is loaded from Resources by path and placed at the attack's
        // local origin.
        GameObject particlesObject = (GameObject)Instantiate(Resources.Load(info.particlePrefab));
        particlesObject.transform.SetParent(transform);
        particlesObject.transform.localPosition = new Vector3(0, 0, 0);

        GameObject spineSkeletonObject = FindChildWithTag(transform, "SkeletonAttack");
        spineSkeletonObject.SetActive(false);

        GetComponent<AttackAnimation>().bullet = particlesObject;
    }
    /// <summary>
    /// Searches direct children only and returns the first one whose tag matches, or null.
    /// </summary>
    public GameObject FindChildWithTag(Transform parent, string tag)
    {
        foreach (Transform child in parent)
        {
            if (child.tag == tag)
            {
                return child.gameObject;
            }
        }

        return null;
    }
    public void AttachExtraComponents(string[] componentsNames)
    {
        for (int i = 0; i < componentsNames.Length; i++)
        {
            // A name that does not resolve to a type is skipped but still recorded below.
            var component = System.Type.GetType(componentsNames[i]);
            if (component != null)
                gameObject.AddComponent(component);
        }

        extraComponentsAttached = componentsNames;
    }


    public void DetachExtraComponents(string[] componentsNames)
    {
        for (int i = 0; i < componentsNames.Length; i++)
        {
            var component = GetComponent(componentsNames[i]);
            if (component != null)
                Destroy(component);
        }

        extraComponentsAttached = new string[] { };
    }


}
