/*
 * Builds, once in Awake, a list of stage names with their positions for each map selector type,
 * then answers lookups for whichever selector ProgressMapManager currently reports. Awake walks
 * the enum, loads each value's ProgressMapInfo from "Data/" keyed by the value's name, and stores
 * each stage with its index as the level number. The instance persists across scene loads and is
 * exposed through the static Instance property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LvlNameManager : MonoBehaviour
{
    private static LvlNameManager instance = null;

    public static LvlNameManager Instance
    {
        get { return instance; }
    }

    [Serializable]
    public class LvlNameData
    {
        public string name;
        public int lvlNumber;
    }

    private Dictionary<ProgressMapManager.ProgresMapSelectorType, List<LvlNameData>> _mapSelectorDict;

    /// <summary>
    /// Searches the current selector's list for the first entry whose name matches and returns that
    /// entry's level number.
    /// </summary>
    public int MyLevelNumber(string name)
    {
        return _mapSelectorDict[ProgressMapManager.CurrentMapSelector].FirstOrDefault(lvlNameData => lvlNameData.name == name)
            .lvlNumber;
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        _mapSelectorDict = new Dictionary<ProgressMapManager.ProgresMapSelectorType, List<LvlNameData>>();
        // The cast from i assumes the enum's values run from 0 up to count minus one with no gaps.
        for (int i = 0; i < Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)).Length; i++)
        {
            ProgressMapManager.ProgresMapSelectorType pms = (ProgressMapManager.ProgresMapSelectorType) i;
            _mapSelectorDict.Add(pms, new List<LvlNameData>());
            ProgressMapInfos.ProgressMapInfo lvlMapInfo = InfoContainer.LoadStaticDictionary<ProgressMapInfos.ProgressMapInfo>(new[] {pms.ToString()}, "Data/", false)[pms.ToString()];
            
            for (int j = 0; j < lvlMapInfo.stagePlatformsList.Count; j++)
            {
                // Level numbers are zero-based, so the third stage in stagePlatformsList gets 2.
                _mapSelectorDict[pms].Add(new LvlNameData() {name = lvlMapInfo.stagePlatformsList[j].stageName, lvlNumber = j});
            }
        }
    }

    public int GetCurrentCount()
    {
        return _mapSelectorDict[ProgressMapManager.CurrentMapSelector].Count;
    }
}
