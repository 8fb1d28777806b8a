/*
 * Plain data for a defender: its name, its skeleton, and whether its attack is disabled. Each
 * upgrade holds a cooldown, damage, selected area, attack type, and buy and sell costs. Area sizes
 * and extra component names use AreaInfo and ComponentInfo, which shot info shares too.
 */
using System.Collections.Generic;

//Info de un defensor (Data/Defenders): una entrada por nivel de carta
namespace DefenderInfos
{
    public class DefendersInfo
    {
        public string name;
        public string skeletonDataAsset;
        public bool attackDisable;
        public List<UpgradeDefendersInfo> upgrades = new List<UpgradeDefendersInfo>();
        public List<AreaInfo> areasSize = new List<AreaInfo>();
        public List<ComponentInfo> extraComponents = new List<ComponentInfo>();
    }

    public class UpgradeDefendersInfo
    {
        public float coolDown;
        public float damage;
        public float areaSelected;
        public string attackType;
        public int costToBuy;
        public int costToSell;
    }

    public class AreaInfo
    {
        public float areaSize;
    }

    public class ComponentInfo
    {
        public string name;
    }
}
