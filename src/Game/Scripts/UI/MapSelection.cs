/*
 * Holds per-map camera settings, set in the Inspector, and picks the background music for each
 * map. Instance looks up the scene object on first use and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

//Limites de camara y musica de cada mapa del progress map
public class MapSelection : MonoBehaviour
{
    [System.Serializable]
    public class MapView
    {
        public ProgressMapManager.ProgresMapSelectorType map;
        public Vector2 limitsX;
        public float startX;
    }

    private static MapSelection instance;

    public static MapSelection Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<MapSelection>();
            return instance;
        }
    }

    public List<MapView> maps;

    public ProgressMapManager.ProgresMapSelectorType GetCurrentMap()
    {
        return ProgressMapManager.CurrentMapSelector;
    }

    //Item1: x minimo y maximo de la camara; Item2: donde empieza la camara en ese mapa
    public OwnTuple<Vector2, Vector3> GetPosition(ProgressMapManager.ProgresMapSelectorType map, Vector3 position)
    {
        // A map with no MapView makes Find return null, and reading view.limitsX then throws
        // NullReferenceException.
        MapView view = maps.Find(x => x.map == map);
        // Only x is replaced; y and z stay as given. With limitsX (0, 30), startX 5 and position
        // (12, 1, -10), the result is ((0, 30), (5, 1, -10)).
        return OwnTuple.Create(view.limitsX, new Vector3(view.startX, position.y, position.z));
    }

    public void MapSoundSelection(ProgressMapManager.ProgresMapSelectorType map, bool restart)
    {
        // HalloweenMap gets the Halloween clip, and every other map gets the progress map clip.
        AudioClip clip = map == ProgressMapManager.ProgresMapSelectorType.HalloweenMap ? SoundManager.Instance.halloweeenClip : SoundManager.Instance.progressMapClip;

        // restart calls PlayBGM; otherwise CrossfadeBGM is used.
        if (restart)
            SoundManager.Instance.PlayBGM(clip);
        else
            SoundManager.Instance.CrossfadeBGM(clip);
    }
}
