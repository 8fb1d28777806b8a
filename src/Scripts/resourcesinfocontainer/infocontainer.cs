/*
 * Holds game data in one lazily created shared instance. Static definitions (defenders, enemies,
 * attacks, stages, progress maps) come from JSON TextAssets under Resources and are parsed through
 * Json.Deserialize and DictionaryToObject into dictionaries keyed by asset name. User heroes and
 * card progress come from a JSON file in persistentDataPath, or from the bundled Data/User default
 * when none exists, and the Edit methods write back to that same file. User level progress is
 * filled in by Backend callbacks. Most Get methods load their data on first use, while
 * GetEnemyInfo and GetAttackInfo need a prior Load call.
 */
using Services;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class InfoContainer
{
    #region properties
    public ProgressMapInfos.ProgressMapInfo progressMapInfo;
    #endregion

    #region mapsprogress

    public UserProgressInfo userProgressInfo;
    public UserHeroesInfo userHeroesInfo;
    public UserCardProgressInfo userCardProgressInfo;

    /// <summary>
    /// These mirror the unlocked-level counts from the backend and are set in
    /// LoadUnblockedLevelsSucess. Being static, they are readable without the instance.
    /// </summary>
    public static int currentLevelsUnlockedProgressMap;
    public static int currentLevelsUnlockedHalloweenMap;

    #endregion

    #region dictionaries
    #region enemiesInfoDictionary
    /// <summary>
    /// Unlike the other dictionaries this one is private, reached only through GetEnemyInfo.
    /// </summary>
    private Dictionary<string, EnemiesInfo.EnemyInfo> enemiesDictionary;
    #endregion

    #region defendersInfoDictionary
    public Dictionary<string, DefenderInfos.DefendersInfo> defendersDictionary;
    #endregion

    #region ammosInfoDictionary
    public Dictionary<string, AttacksInfo.AttackInfo> attacksDictionary;
    #endregion

    #region stageInfoDictionary
    public Dictionary<string, StageInfos.StageInfo> stageDictionary;
    #endregion

    #endregion

    #region Donations
    public static int candyValue = 10;
    #endregion

    #region singleton
    private static InfoContainer instance;
    /// <summary>
    /// Created on first access; every caller then shares this object and its loaded data.
    /// </summary>
    public static InfoContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InfoContainer();
            }
            return instance;
        }
    } 
    #endregion


    public void LoadDefendersDictionary(string[] names)
    {
        defendersDictionary = LoadDictionary<DefenderInfos.DefendersInfo>(names, "Data/Defenders/");
    }

    public void LoadAllDefendersDictionary()
    {
        // Loads every asset in the folder, keyed by asset name, and replaces any dictionary built
        // by LoadDefendersDictionary.
        defendersDictionary = LoadDictionary<DefenderInfos.DefendersInfo>(null, "Data/Defenders", true);
    }

    public void LoadEnemiesDictionary(string[] names)
    {
        enemiesDictionary = LoadDictionary<EnemiesInfo.EnemyInfo>(names, "Data/Enemies/");
    }

    public void LoadProgressMapInfo()
    {
        // Throws if the asset is missing or is not a TextAsset, since the cast yields null before
        // .text is read.
        string text = (Resources.Load("Data/ProgressMap") as TextAsset).text;
        var dict = Json.Deserialize(new StringReader(text)) as Dictionary<string, object>;
        progressMapInfo = Json.DictionaryToObject<ProgressMapInfos.ProgressMapInfo>(dict);
    }

    /// <summary>
    /// Same as LoadProgressMapInfo but for any map asset under Data/, and returns the result
    /// without caching it.
    /// </summary>
    public ProgressMapInfos.ProgressMapInfo LoadProgressMapInfoSelector(string progressMapInf)
    {
        var text = (Resources.Load("Data/" + progressMapInf) as TextAsset).text;
        var dict = Json.Deserialize(new StringReader(text)) as Dictionary<string, object>;
        return Json.DictionaryToObject<ProgressMapInfos.ProgressMapInfo>(dict);
    }

    public void LoadUserProgressInfo()
    {
        // A fresh object is created before the requests, so the callbacks below fill this one. Its
        // contents depend on when the backend invokes them.
        userProgressInfo = new UserProgressInfo();
        Backend.Instance.GetLevelsUnclocked(LoadUnblockedLevelsSucess);
        Backend.Instance.GetLevelsScore(LoadProgressInfoSuccess);
    }

    private void LoadUnblockedLevelsSucess(ProgressMapManager.ProgresMapSelectorType mapSelector, int unblockedCount)
    {
        userProgressInfo.LoadUnlockedProgress(mapSelector, unblockedCount);
        // Other selector values update only userProgressInfo, not the static counters.
        if (mapSelector == ProgressMapManager.ProgresMapSelectorType.ProgressMap)
        {
            currentLevelsUnlockedProgressMap = unblockedCount;
        }
        else if (mapSelector == ProgressMapManager.ProgresMapSelectorType.HalloweenMap)
        {
            currentLevelsUnlockedHalloweenMap = unblockedCount;
        }
    }

    private void LoadProgressInfoSuccess(ProgressMapManager.ProgresMapSelectorType mapSelector, int[] babies)
    {
        userProgressInfo.LoadBabiesProgress(mapSelector, babies);
        // Status is rechecked after each score batch arrives.
        CheckBabiesStatus();
    }

    private void CheckBabiesStatus()
    {
        userProgressInfo.CheckBabiesStatus();
    }

    public void LoadUserHeroesInfo()
    {
        string text = LoadUserText("Heroes");
        var dict = Json.Deserialize(new StringReader(text)) as Dictionary<string, object>;
        userHeroesInfo = Json.DictionaryToObject<UserHeroesInfo>(dict);
    }

    public void LoadCardsProgressInfo()
    {
        string text = LoadUserText("cardsProgress");
        var dict = Json.Deserialize(new StringReader(text)) as Dictionary<string, object>;
        userCardProgressInfo = Json.DictionaryToObject<UserCardProgressInfo>(dict);
    }

    public UserCardProgressInfo LoadProgressInfo()
    {
        string text = LoadUserText("cardsProgress");
        var dict = Json.Deserialize(new StringReader(text)) as Dictionary<string, object>;
        return Json.DictionaryToObject<UserCardProgressInfo>(dict);
    }

    string LoadUserText(string name)
    {
        var path = Application.persistentDataPath + "/" + name + ".json";
        // Saved user data wins over the bundled default; SaveData writes name plus ".json" at this
        // same path.
        return File.Exists(path) ? File.ReadAllText(path) : (Resources.Load("Data/User/" + name) as TextAsset).text;
    }

    public void LoadAllEnemiesDictionary()
    {
        enemiesDictionary = LoadDictionary<EnemiesInfo.EnemyInfo>(null, "Data/Enemies/", true);
    }

    public void LoadAttacksDictionary(string[] names)
    {
        attacksDictionary = LoadDictionary<AttacksInfo.AttackInfo>(names, "Data/Ammo/");
    }

    public void LoadAllAttacksDictionary()
    {
        attacksDictionary = LoadDictionary<AttacksInfo.AttackInfo>(null, "Data/Ammo/", true);
    }

    public void LoadStageDictionary(string[] names)
    {
        stageDictionary = LoadDictionary<StageInfos.StageInfo>(names, "Data/Stages/");
    }

    public void LoadAllStageDictionary()
    {
        stageDictionary = LoadDictionary<StageInfos.StageInfo>(null, "Data/Stages/", true);
    }

    public Dictionary<string, T> LoadDictionary<T>(string[] names, string folderPath, bool loadAll = false)
    {
        // Duplicate names, or two assets with the same name, make Add throw; names may be null
        // only when loadAll is true.
        Dictionary<string, T> dictionary = new Dictionary<string, T>();
        if (!loadAll)
            for (int i = 0; i < names.Length; i++)
            {
                // The key is the requested name; for example, names {"A"} with folderPath
                // "Data/Enemies/" loads the Resources path Data/Enemies/A.
                var json = Resources.Load(folderPath + names[i]) as TextAsset;
                var dict = Json.Deserialize(new StringReader(json.text)) as Dictionary<string, object>;
                dictionary.Add(names[i], Json.DictionaryToObject<T>(dict));
            }
        else
            foreach (var name in Resources.LoadAll(folderPath))
            {
                var json = name as TextAsset;
                var dict = Json.Deserialize(new StringReader(json.text)) as Dictionary<string, object>;
                dictionary.Add(name.name, Json.DictionaryToObject<T>(dict));

            }
        return dictionary;
    }

    public static Dictionary<string, T> LoadStaticDictionary<T>(string[] names, string folderPath, bool loadAll = false)
    {
        // Same logic as LoadDictionary, but callable without the instance, and nothing is stored.
        Dictionary<string, T> dictionary = new Dictionary<string, T>();
        if (!loadAll)
            for (int i = 0; i < names.Length; i++)
            {
                var json = Resources.Load(folderPath + names[i]) as TextAsset;
                var dict = Json.Deserialize(new StringReader(json.text)) as Dictionary<string, object>;
                dictionary.Add(names[i], Json.DictionaryToObject<T>(dict));
            }
        else
            foreach (var name in Resources.LoadAll(folderPath))
            {
                var json = name as TextAsset;
                var dict = Json.Deserialize(new StringReader(json.text)) as Dictionary<string, object>;
                dictionary.Add(name.name, Json.DictionaryToObject<T>(dict));

            }
        return dictionary;
    }

    public ProgressMapInfos.ProgressMapInfo GetProgressMapInfo()
    {
        // Lazy load: the first call parses the asset, and later calls reuse it.
        if (progressMapInfo == null)
        {
            LoadProgressMapInfo();
        }
        return progressMapInfo;
    }

    public UserProgressInfo GetUserProgressInfo()
    {
        if (userProgressInfo == null)
        {
            LoadUserProgressInfo();
        }
        return userProgressInfo;
    }

    public UserHeroesInfo GetUserHeroesInfo()
    {
        if (userHeroesInfo == null)
        {
            LoadUserHeroesInfo();
        }
        return userHeroesInfo;
    }

    public UserCardProgressInfo GetUserCardProgressInfo(GameObject user)
    {
        if (userCardProgressInfo == null)
        {
            LoadCardsProgressInfo();
        }

        return userCardProgressInfo;
    }

    public DefenderInfos.DefendersInfo GetDefenderInfo(string name)
    {
        if (defendersDictionary == null)
        {
            LoadAllDefendersDictionary();
        }
        // An unknown name throws KeyNotFoundException, unlike GetStageInfo.
        return defendersDictionary[name];
    }

    public Dictionary<string, DefenderInfos.DefendersInfo> GetDefendersInfo()
    {
        if (defendersDictionary == null)
        {
            LoadAllDefendersDictionary();
        }
        return defendersDictionary;
    }

    public EnemiesInfo.EnemyInfo GetEnemyInfo(string name)
    {
        // Needs LoadEnemiesDictionary or LoadAllEnemiesDictionary first; otherwise the dictionary
        // is null and this throws.
        return enemiesDictionary[name];
    }

    public AttacksInfo.AttackInfo GetAttackInfo(string name)
    {
        // Needs a prior attacks load, because there is no lazy load here.
        return attacksDictionary[name];
    }

    public StageInfos.StageInfo GetStageInfo(string name)
    {
        if (stageDictionary == null)
        {
            LoadAllStageDictionary();
        }
        // Unknown stage names log an error and return null instead of throwing, so callers must
        // check the result.
        if(stageDictionary.ContainsKey(name)==false)
        {
            Debug.LogError("NO DICTIONARY FUUCCCCCCCCCCCCCCK");
            return null;
        }
        return stageDictionary[name];
    }

    public StageInfos.StageInfo[] GetStageInfos()
    {
        if (stageDictionary == null)
        {
            LoadAllStageDictionary();
        }
        // Copies the values into a new array in dictionary order.
        return stageDictionary.Values.ToArray();
    }

    public void EditUserCardProgressInfo(UserCardProgressInfo data)
    {
        // The cache is replaced first, so later getters return the new data even if the write
        // throws.
        userCardProgressInfo = data;
        File.Delete(Application.persistentDataPath + "/cardsProgress");
        var path = Application.persistentDataPath + "/cardsProgress";
        // SaveData appends .json, giving the cardsProgress.json file that LoadUserText reads.
        SaveData(path, Json.Serialize(userCardProgressInfo));
    }

    public void EditUserHeroesInfo(UserHeroesInfo data)
    {
        userHeroesInfo = data;
        var path = Application.persistentDataPath + "/Heroes";
        // Persists to Heroes.json, which LoadUserHeroesInfo then prefers over the bundled default.
        SaveData(path, Json.Serialize(userHeroesInfo));
    }

    public void SaveData(string path, string jsonString)
    {
        // Overwrites any existing file; callers pass the path without its extension.
        File.WriteAllText(path + ".json", jsonString);
    }

}
