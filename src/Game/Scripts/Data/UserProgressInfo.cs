/*
 * Tracks, for each map, how many levels are unlocked and how many babies were saved in each level.
 * The constructor seeds every ProgresMapSelectorType value, so lookups by map never miss a key.
 * After loading, CheckBabiesStatus pads the babies lists to match the unlocked counts.
 * SaveProgress hands both dictionaries to Backend.
 */
using System;
using System.Collections.Generic;
using System.Linq;

//Niveles desbloqueados y bebes salvados en cada nivel de cada mapa
public class UserProgressInfo
{
    readonly Dictionary<ProgressMapManager.ProgresMapSelectorType, int> unblocked = new Dictionary<ProgressMapManager.ProgresMapSelectorType, int>();
    readonly Dictionary<ProgressMapManager.ProgresMapSelectorType, List<int>> babies = new Dictionary<ProgressMapManager.ProgresMapSelectorType, List<int>>();

    public UserProgressInfo()
    {
        foreach (ProgressMapManager.ProgresMapSelectorType map in Enum.GetValues(typeof(ProgressMapManager.ProgresMapSelectorType)))
        {
            // Every map starts with one unlocked level, even before any progress is loaded.
            unblocked[map] = 1;
            babies[map] = new List<int>();
        }
    }

    public void LoadUnlockedProgress(ProgressMapManager.ProgresMapSelectorType map, int unblockedCount)
    {
        unblocked[map] = unblockedCount;
    }

    // A level never played is saved as -1.
    public void LoadBabiesProgress(ProgressMapManager.ProgresMapSelectorType map, int[] levelsBabies)
    {
        // Entries below zero are dropped. For example, {3, 1, -1, -1} becomes [3, 1], so the list
        // length is the number of levels played.
        babies[map] = levelsBabies.Where(count => count >= 0).ToList();
    }

    // Every unlocked level has its babies entry.
    public void CheckBabiesStatus()
    {
        foreach (var map in unblocked.Keys)
        {
            // Pads only, never trims. With 4 levels unlocked and [3, 1] stored, the list becomes
            // [3, 1, 0, 0].
            while (babies[map].Count < unblocked[map])
                babies[map].Add(0);
        }
    }

    public int GetUnblokedCount(ProgressMapManager.ProgresMapSelectorType map)
    {
        return unblocked[map];
    }

    public void UnblokedOneLevel(ProgressMapManager.ProgresMapSelectorType map)
    {
        unblocked[map]++;
    }

    public int GetBabiesCount(ProgressMapManager.ProgresMapSelectorType map)
    {
        return babies[map].Count;
    }

    public int GetBabiesByIndex(ProgressMapManager.ProgresMapSelectorType map, int index)
    {
        // An index outside the list gives 0 instead of throwing.
        return index >= 0 && index < babies[map].Count ? babies[map][index] : 0;
    }

    public void AddBabiesByIndex(ProgressMapManager.ProgresMapSelectorType map, int index, int count)
    {
        // Replaces the stored count, so the index must already exist; otherwise the list indexer
        // throws ArgumentOutOfRangeException.
        babies[map][index] = count;
    }

    public void AddNewBabie(ProgressMapManager.ProgresMapSelectorType map, int count)
    {
        babies[map].Add(count);
    }

    public bool HasBabies()
    {
        // True as soon as any level of any map has at least one baby.
        return babies.Values.Any(levels => levels.Any(count => count > 0));
    }

    public void SaveProgress()
    {
        Backend.Instance.SaveLevelsProgress(unblocked, babies);
    }
}
