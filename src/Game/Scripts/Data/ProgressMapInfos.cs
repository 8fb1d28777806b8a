using System.Collections.Generic;
using UnityEngine;

//Info de un mapa (Data/ProgressMap, Data/HalloweenMap)
namespace ProgressMapInfos
{
    public class ProgressMapInfo
    {
        public List<MapObjectInfo> imagesList = new List<MapObjectInfo>();
        public List<StagePlatformInfo> stagePlatformsList = new List<StagePlatformInfo>();
        public List<MapObjectInfo> interactiveObjectList = new List<MapObjectInfo>();
    }

    public class StagePlatformInfo
    {
        public string stageName;
        public Vector3 position;
    }

    // An image (Textures/ProgressMap/<name>) or an interactive object (Prefabs/Interactive Objects/<name>).
    public class MapObjectInfo
    {
        public string name;
        public Vector3 position;
    }
}
