/*
 * Plain data classes for one stage. A StageInfo holds lists of paths, platforms, interactive
 * objects, babies and waves, and each wave lists its enemies. Every list field starts as an empty
 * list. So when an object is filled through Json.DictionaryToObject and a key is missing, that
 * list stays empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

//Info de un stage (Data/Stages)
namespace StageInfos
{
    public class StageInfo
    {
        public string name;
        public string worldName;
        public int index;
        public int candiesCount;
        public List<PathInfo> pathsList = new List<PathInfo>();
        public List<PlatformInfo> platformsList = new List<PlatformInfo>();
        public List<InteractiveInfo> interactiveObjectList = new List<InteractiveInfo>();
        public List<BabyInfo> babiesList = new List<BabyInfo>();
        public List<WaveInfo> wavesList = new List<WaveInfo>();
    }

    public class PathInfo
    {
        public Color color;
        public Vector3 initialPosition;
        /// <summary>
        /// The positions a path passes through, in order. PathInfo.initialPosition is kept in its
        /// own field.
        /// </summary>
        public List<Vector3> nodePositions = new List<Vector3>();
    }

    public class PlatformInfo
    {
        public Vector3 position;
    }

    public class BabyInfo
    {
        public Vector3 position;
        public int type;
    }

    public class InteractiveInfo
    {
        public string name;
        public Vector3 position;
    }

    public class WaveInfo
    {
        public float startTime;
        public List<WaveEnemyInfo> enemiesList = new List<WaveEnemyInfo>();
    }

    public class WaveEnemyInfo
    {
        public string name;
        public float offsetTime;
        public int pathIndex;
        public int dispatchedLoot;
    }
}
