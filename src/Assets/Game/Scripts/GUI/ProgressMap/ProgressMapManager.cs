/*
 * Builds and drives a level-selection map from ProgressMapInfo data. Init tears down and recreates
 * background sprites, numbered stage platforms and interactive objects as children of this object,
 * and in play mode marks each platform locked or unlocked from the user's progress. On Start,
 * InitManager loads one layout per map type into _mapSelectorDict, pairs each with a selected
 * platform index, and shows the map that MapSelection reports; SelectMap switches maps later. For
 * the main map only, BuildPlatforms totals stars from stored scores and places blockers over
 * worlds that need more stars. Next and Prev move the selection through unlocked platforms by
 * running each platform's SetStageInfoCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ProgressMapManager : OEAManager<ProgressMapInfos.ProgressMapInfo>
{
    public enum ProgresMapSelectorType
    {
        ProgressMap,
        HalloweenMap
    }

    [Serializable]
    public class PlatformBlockerInfo
    {
        public GameObject platformBlocker;
        public TextMesh platformBlockerText;
    }

    /// <summary>
    /// Static copy of the selected map, set together with _currentMapSelector by SelectMap and
    /// InitManager; Next, Prev and SetCurrentPlatform use it to index the dictionary.
    /// </summary>
    public static ProgresMapSelectorType CurrentMapSelector { get; private set; }

    private UserProgressInfo progressInfo;
    /// <summary>
    /// One entry per map type: Item1 is the loaded layout and Item2 is the index of the selected
    /// platform on that map, starting at 0.
    /// </summary>
    private Dictionary<ProgresMapSelectorType, OwnTuple<ProgressMapInfos.ProgressMapInfo, int>> _mapSelectorDict;
    [SerializeField]
    private ProgresMapSelectorType _currentMapSelector;
    public bool usePools;

    public List<GameObject> images;

    [HideInInspector]
    public List<GameObject> stagePlatforms;

    [HideInInspector]
    public List<GameObject> interactiveObjects;

    public WindowManager windowManager;
    public GameObject previewPanel;
    public Text starsText;
    public List<int> levelStars;
    public PlatformBlockerInfo[] platformBlockers;

    [HideInInspector]
    public int currentPlatform;

    private bool isInitializate;
    /// <summary>
    /// Init resets this, so BuildPlatforms runs again after each rebuild of the main map.
    /// </summary>
    private bool isBuilded;

    /// <summary>
    /// Static, so the total from the last BuildPlatforms is kept; InitManager shows it when a map
    /// other than ProgressMap opens first.
    /// </summary>
    private static int _stars;

    /// <summary>
    /// Selects the following platform only while it is unlocked: with 4 unlocked and the selection
    /// at 2, it runs index 3; at 3 it does nothing.
    /// </summary>
    public void Next()
    {
        var _userProgressInfo = InfoContainer.Instance.GetUserProgressInfo();
        if (_mapSelectorDict[CurrentMapSelector].Item2 + 1 < _userProgressInfo.GetUnblokedCount(_currentMapSelector))
            stagePlatforms[_mapSelectorDict[CurrentMapSelector].Item2 + 1].GetComponent<SetStageInfoCommand>().Excecute();
    }

    /// <summary>
    /// Selects the previous platform unless the selection is already at 0.
    /// </summary>
    public void Prev()
    {
        if (_mapSelectorDict[CurrentMapSelector].Item2 - 1 > -1)
            stagePlatforms[_mapSelectorDict[CurrentMapSelector].Item2 - 1].GetComponent<SetStageInfoCommand>().Excecute();
    }

    /// <summary>
    /// Writes the index into the current map's dictionary entry too, so each map keeps its own
    /// selection across SelectMap switches.
    /// </summary>
    public void SetCurrentPlatform(int currentPlatform)
    {
        this.currentPlatform = currentPlatform;
        _mapSelectorDict[CurrentMapSelector].Item2 = currentPlatform;
    }

    /// <summary>
    /// Takes the enum member name as a string, and Enum.Parse throws on any other name. Selecting
    /// the map already shown returns early, so its objects are not rebuilt.
    /// </summary>
    public void SelectMap(string mapSelector)
    {
        if (mapSelector == CurrentMapSelector.ToString()) return;

        this.Init(_mapSelectorDict[CurrentMapSelector = _currentMapSelector = (ProgresMapSelectorType)System.Enum.Parse(typeof(ProgresMapSelectorType), mapSelector)].Item1);
        // Locks from star totals apply to the main map only.
        if (_currentMapSelector == ProgresMapSelectorType.ProgressMap)
            BuildPlatforms();
    }

    /// <summary>
    /// Clears every child and starts empty lists; Init needs these lists to exist before it can
    /// destroy and refill them.
    /// </summary>
    public override void Build()
    {
        name = "Progress Map";

        //Destroy all the old children. 
        for (var i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

        images = new List<GameObject>();
        stagePlatforms = new List<GameObject>();
        interactiveObjects = new List<GameObject>();
    }

    /// <summary>
    /// Rebuilds the whole map for info: objects from the previous layout are destroyed first, and a
    /// null info leaves the map empty. progressInfo is read only in play mode, which is the only
    /// time AddStagePlatform consults it.
    /// </summary>
    public override void Init(ProgressMapInfos.ProgressMapInfo info)
    {
        images.ForEach(child => DestroyImmediate(child));
        images.Clear();

        stagePlatforms.ForEach(child => DestroyImmediate(child));
        stagePlatforms.Clear();
        // New platforms have no blockers or disabled colliders yet, so BuildPlatforms must be
        // allowed to run again.
        isBuilded = false;

        interactiveObjects.ForEach(child => DestroyImmediate(child));
        interactiveObjects.Clear();

        this.info = info;

        if (Application.isPlaying)
        {
            progressInfo = InfoContainer.Instance.GetUserProgressInfo();
        }

        if (info != null)
        {

            float minX = Mathf.Infinity;
            float maxX = Mathf.NegativeInfinity;
            float minY = Mathf.Infinity;
            float maxY = Mathf.NegativeInfinity;

            //build main images
            for (var i = 0; i < info.imagesList.Count; i++)
            {
                var image = AddImage(i);
                var spriteRenderer = image.GetComponent<SpriteRenderer>();

                Vector3 minBounds = spriteRenderer.bounds.min;
                Vector3 maxBounds = spriteRenderer.bounds.max;

                minX = minBounds.x < minX ? minBounds.x : minX;
                maxX = maxBounds.x > maxX ? maxBounds.x : maxX;

                minY = minBounds.y < minY ? minBounds.y : minY;
                maxY = maxBounds.y > maxY ? maxBounds.y : maxY;
            }

            //build stage platforms
            for (var i = 0; i < info.stagePlatformsList.Count; i++)
            {
                // Platforms are created in list order, so Insert at i appends; the list index
                // matches the layout index and is one less than the displayed number.
                AddStagePlatform(i);
            }

            //build interactive Objects
            for (var i = 0; i < info.interactiveObjectList.Count; i++)
            {
                AddInteractiveObject(i);
            }
        }
    }

    private void Start()
    {
        InitManager();
    }

    /// <summary>
    /// Runs once. It loads every map's layout, then shows the map chosen in MapSelection.
    /// </summary>
    private void InitManager()
    {
        if (isInitializate)
            return;

        isInitializate = true;
        _mapSelectorDict = new Dictionary<ProgresMapSelectorType, OwnTuple<ProgressMapInfos.ProgressMapInfo, int>>();

        // The cast from i relies on the enum values running 0, 1 and so on without gaps, as they
        // do here.
        for (int i = 0; i < System.Enum.GetValues(typeof(ProgresMapSelectorType)).Length; i++)
        {
            var mapSelectorType = (ProgresMapSelectorType)i;
            _mapSelectorDict.Add(mapSelectorType, OwnTuple.Create(InfoContainer.Instance.LoadProgressMapInfoSelector(mapSelectorType.ToString()), 0));
        }

        this.Init(_mapSelectorDict[CurrentMapSelector = _currentMapSelector = MapSelection.Instance.GetCurrentMap()].Item1);
        if (_currentMapSelector == ProgresMapSelectorType.ProgressMap)
            BuildPlatforms();
        else
            starsText.text = _stars.ToString();
    }

    private void BuildPlatforms()
    {
        if (isBuilded)
            return;

        isBuilded = true;
        // Blocker positions come from the main map layout loaded here, not from this.info.
        InfoContainer.Instance.LoadProgressMapInfo();
        var _info = InfoContainer.Instance.progressMapInfo;
        var stageInfos = InfoContainer.Instance.GetStageInfos();
        Backend.Instance.playerPrefsBackend.GetLevelsUnblocked((map, lvlsUnblocked) =>
        {
            int stars = 0;
            Backend.Instance.playerPrefsBackend.GetLevelsScore((levelScoreMap, scores) =>
            {
                // Scores for other maps add no stars.
                if (levelScoreMap != ProgresMapSelectorType.ProgressMap)
                    return;

                for (var i = 0; i < scores.Length; i++)
                {
                    // Each score becomes stars: 5 gives 3, 3 or 4 gives 2, 1 or 2 gives 1, and
                    // anything lower gives 0. Scores 5, 3, 1 and 0 total 6.
                    stars += scores[i] == 5 ? 3 : scores[i] >= 3 ? 2 : scores[i] >= 1 ? 1 : 0;
                }
            });

            _stars = stars;
            starsText.text = stars.ToString();

            if (map != ProgresMapSelectorType.ProgressMap)
                return;

            List<OwnTuple<string, int>> worlds = new List<OwnTuple<string, int>>();
            for (int i = 0; i < stageInfos.Length; i++)
            {
                // Records the first stage index of each distinct world name, in stage order:
                // worlds A, A, B, B, C give (A,0), (B,2), (C,4).
                if (!worlds.Select(x => x.Item1).ToList().Contains(stageInfos[i].worldName))
                    worlds.Add(OwnTuple.Create(stageInfos[i].worldName, i));
            }

            // World i is gated by levelStars[i] and uses platformBlockers[i], and the last world
            // gets no check. Both arrays therefore need at least one entry fewer than the number
            // of worlds.
            for (int i = 0; i < worlds.Count - 1; i++)
            {
                var starsToUnblock = levelStars[i];

                if (stars < starsToUnblock)
                {
                    var stagePlatform = _info.stagePlatformsList[worlds[i].Item2];
                    // Disabling the collider stops taps on the world's first platform. The blocker
                    // is moved onto that platform and shows current and needed stars, with the
                    // needed part in red rich text.
                    stagePlatforms[worlds[i].Item2].GetComponent<CircleCollider2D>().enabled = false;
                    platformBlockers[i].platformBlocker.transform.position = stagePlatform.position;
                    platformBlockers[i].platformBlockerText.text = stars + "<color=red>/" + starsToUnblock + "</color>";
                    platformBlockers[i].platformBlocker.SetActive(true);
                }
            }
        });
    }

    /// <summary>
    /// Loads the sprite by the entry's name from Resources under Textures/ProgressMap and puts it
    /// on the Background sorting layer at order 100. It returns the object so Init can read its
    /// bounds.
    /// </summary>
    public GameObject AddImage(int index)
    {
        var go = new GameObject();
        go.name = "Image " + info.imagesList[index].name;
        go.transform.position = info.imagesList[index].position;
        var spriteRenderer = go.AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        spriteRenderer.sortingOrder = 100;
        var sprite = Resources.Load("Textures/ProgressMap/" + info.imagesList[index].name, typeof(Sprite)) as Sprite;
        spriteRenderer.sprite = sprite;
        spriteRenderer.sortingLayerName = "Background";

        images.Insert(index, go);
        images[index].transform.parent = transform;
        return go;
    }

    /// <summary>
    /// Later images shift down by one, so any index held elsewhere must be adjusted.
    /// </summary>
    public void RemoveImage(int index)
    {
        DestroyImmediate(images[index]);
        images.RemoveAt(index);
    }

    /// <summary>
    /// Instantiates the platform prefab at the layout position and labels it with a two-digit
    /// number, so index 0 shows "01". In play mode, platforms at or past the unlocked count are
    /// locked: with 3 unlocked, indices 0 to 2 are enabled.
    /// </summary>
    public void AddStagePlatform(int index)
    {
        stagePlatforms.Insert(index, Instantiate(Resources.Load("Prefabs/StagePlatform"), info.stagePlatformsList[index].position, Quaternion.identity) as GameObject);
        stagePlatforms[index].transform.parent = transform;

        var indexObj = stagePlatforms[index].transform.Find("Index").transform;
        indexObj.Find("Text").GetComponent<TextMesh>().text = (index + 1).ToString("00");
        indexObj.Find("Shadow").GetComponent<TextMesh>().text = (index + 1).ToString("00");

        if (Application.isPlaying)
        {
            if (index >= progressInfo.GetUnblokedCount(_currentMapSelector))
            {
                //Platform is blocked
                DisableStagePlatform(index);
            }
            else
            {
                //Platform is unblocked
                EnableStagePlatform(index);
            }
        }
    }

    public void RemoveStagePlatform(int index)
    {
        DestroyImmediate(stagePlatforms[index]);
        stagePlatforms.RemoveAt(index);
    }

    /// <summary>
    /// Removes the tap and command components so the platform no longer reacts; Destroy takes
    /// effect at the end of the frame. The method then shows the lock sprite, lowers and greys the
    /// number, and hides the stars.
    /// </summary>
    public void DisableStagePlatform(int index)
    {
        Destroy(stagePlatforms[index].GetComponent<TapGesture>());
        Destroy(stagePlatforms[index].GetComponent<OpenWindowCommand>());
        Destroy(stagePlatforms[index].GetComponent<SetStageInfoCommand>());
        var spriteRenderer = stagePlatforms[index].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        var sprite = Resources.Load("Textures/ProgressMap/platform-lock", typeof(Sprite)) as Sprite;
        spriteRenderer.sprite = sprite;
        var indexObj = stagePlatforms[index].transform.Find("Index").transform;
        indexObj.localPosition = new Vector3(0, -0.5f, -0.1f);
        indexObj.Find("Text").GetComponent<TextMesh>().color = new Color(0.7372549f, 0.7372549f, 0.7372549f);
        indexObj.Find("Shadow").GetComponent<TextMesh>().color = new Color(0.1490196f, 0.09411765f, 0.05882353f);
        var progressObj = stagePlatforms[index].transform.Find("Progress").gameObject;
        progressObj.SetActive(false);
    }

    /// <summary>
    /// Needs progressInfo, which is set only in play mode, along with the prefab's
    /// OpenWindowCommand and SpriteRenderer. After this call a tap opens previewPanel.
    /// </summary>
    public void EnableStagePlatform(int index)
    {
        stagePlatforms[index].GetComponent<OpenWindowCommand>().target = previewPanel;
        var spriteRenderer = stagePlatforms[index].GetComponent<SpriteRenderer>();
        var sprite = Resources.Load("Textures/ProgressMap/platform-unlock", typeof(Sprite)) as Sprite;
        spriteRenderer.sprite = sprite;
        var indexObj = stagePlatforms[index].transform.Find("Index").transform;
        indexObj.localPosition = new Vector3(0, 0, -0.1f);
        indexObj.Find("Text").GetComponent<TextMesh>().color = new Color(0.2901961f, 0.2352941f, 0.1960784f);
        indexObj.Find("Shadow").GetComponent<TextMesh>().color = new Color(0.1490196f, 0.09411765f, 0.05882353f);
        var progressObj = stagePlatforms[index].transform.Find("Progress").gameObject;
        progressObj.SetActive(true);

        var babies = progressInfo.GetBabiesByIndex(_currentMapSelector, index);
        progressObj.transform.Find("Star 1").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/ProgressMap/star1-gold", typeof(Sprite)) as Sprite;
        progressObj.transform.Find("Star 2").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/ProgressMap/star2-gold", typeof(Sprite)) as Sprite;
        progressObj.transform.Find("Star 3").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/ProgressMap/star3-gold", typeof(Sprite)) as Sprite;
        // Uses the same thresholds as the star total: 5 shows three stars, 3 or 4 show two, 1 or 2
        // show one, and 0 or less hides the whole group.
        if (babies <= 0)
        {
            progressObj.SetActive(false);
        }
        else if (babies == 5)
        {
            progressObj.transform.Find("Star 1").gameObject.SetActive(true);
            progressObj.transform.Find("Star 2").gameObject.SetActive(true);
            progressObj.transform.Find("Star 3").gameObject.SetActive(true);
        }
        else if (babies >= 3)
        {
            progressObj.transform.Find("Star 1").gameObject.SetActive(true);
            progressObj.transform.Find("Star 2").gameObject.SetActive(true);
            progressObj.transform.Find("Star 3").gameObject.SetActive(false);
        }
        else if (babies >= 1)
        {
            progressObj.transform.Find("Star 1").gameObject.SetActive(true);
            progressObj.transform.Find("Star 2").gameObject.SetActive(false);
            progressObj.transform.Find("Star 3").gameObject.SetActive(false);
        }
        else
        {
            progressObj.transform.Find("Star 1").gameObject.SetActive(false);
            progressObj.transform.Find("Star 2").gameObject.SetActive(false);
            progressObj.transform.Find("Star 3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the prefab named by the entry from Prefabs/Interactive Objects and places it as a
    /// child at the layout position.
    /// </summary>
    public void AddInteractiveObject(int index)
    {
        interactiveObjects.Insert(index, Instantiate(Resources.Load("Prefabs/Interactive Objects/" + info.interactiveObjectList[index].name), info.interactiveObjectList[index].position, Quaternion.identity) as GameObject);
        interactiveObjects[index].transform.parent = transform;
    }

    public void RemoveInteractiveObject(int index)
    {
        DestroyImmediate(interactiveObjects[index]);
        interactiveObjects.RemoveAt(index);
    }
}
