/*
 * Plain data for one kind of shot: a Spine skeleton or a particle prefab, flight curve keyframes,
 * speed, rotation and splash flags, impact area sizes, and extra component names.
 */
using System.Collections.Generic;
using DefenderInfos;
using UnityEngine;

//Info de un disparo (Data/Ammo)
namespace AttacksInfo
{
    public class AttackInfo
    {
        public string name;
        public bool spine;
        public string skeletonDataAsset;
        public string particlePrefab;
        public List<Keyframe> attackCurveFrames = new List<Keyframe>();
        public float speed;
        public bool bulletRotationEnabled;
        public bool splashDamage;
        public List<AreaInfo> impactArea = new List<AreaInfo>();
        public List<ComponentInfo> extraComponents = new List<ComponentInfo>();
    }
}
