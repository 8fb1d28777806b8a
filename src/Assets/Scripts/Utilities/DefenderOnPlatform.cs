/*
 * Singleton that persists across scenes and tracks unique defenders. ContainsPlatform reports
 * whether any tracked defender stands on a given platform object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefenderOnPlatform : MonoBehaviour
{
    public int defendersCount;
    public List<DefenderController> _defenders;

    public static DefenderOnPlatform Instance { get; private set; }
    
    private void Awake()
    {
        if (ReferenceEquals(Instance, null))
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys only this component; its GameObject is left in place.
            Destroy(this);
        }
    }

    public void AddDefender(DefenderController defender)
    {
        if (_defenders.Contains(defender))
            return;
        _defenders.Add(defender);
        defendersCount++;
    }
    
    public void RemoveDefender(DefenderController defender)
    {
        if (!_defenders.Contains(defender))
            return;
        _defenders.Remove(defender);
        defendersCount--;
    }
    
    public bool ContainsPlatform(GameObject platform)
    {
        return _defenders.Any(x => ReferenceEquals(x.platform, platform));
    }
}
