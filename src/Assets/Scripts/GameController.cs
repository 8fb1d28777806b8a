/*
 * Runs one tower-defense stage: Initialize reads the stage's waves and hooks the babies, then
 * Update starts each wave once elapsed Chronos time reaches its start time, and a coroutine spawns
 * that wave's pooled enemies along tweened paths. activeEnemyCount, spawningEnemies and endWaves
 * are shared by the spawn coroutine, the tween and death callbacks and Update; together they
 * decide when the stage is won. A win merges the babies left into the saved progress, may unlock
 * the next level, and then raises onWin. Losing every baby raises onLose instead. Initialize must
 * run before Update reaches the wave branch, because _wavesTimes is only set there.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using System.Linq;

public class GameController : MonoBehaviour
{

    private int notifiedWave = -1;
    /// <summary>
    /// Singleton reference, overwritten by each Awake, so the last GameController to wake is the
    /// one reached through Instance.
    /// </summary>
    private static GameController instance;
    public AlertController alertController;//le paso el objeto aquí en el inspector


    public GameObject canvas;

    //level creation variables
    public static List<Transform> pathEnemiesList;

    public static GameController Instance
    {
        get { return instance; }
    }

    //Public events
    public Action<int> onNewWave;
    public Action<StageInfos.StageInfo> onInitializationFinish;
    public Action<int> onWin;
    public Action onLose;

    public StageInfos.WaveInfo wave;

    public float timeLevel; //timer de la carga de la escena
    public float lastTimeLevel;
    public GameObject enemy; //prefab del enemigo que usa el nivel con el que estoy pisando

    protected bool endWaves = false;
    /// <summary>
    /// Count of enemies walking their path, raised in the spawn's forward action and lowered on
    /// path end, death or rewind; the win check treats zero or below as none left.
    /// </summary>
    [SerializeField] public int activeEnemyCount;

    /// <summary>
    /// Babies still protected; starts at 5 in Initialize and reaching zero loses the stage.
    /// </summary>
    public int babiesOnGame;

    List<StageInfos.WaveInfo> wavesInfo;
    public StageManager stageManager;

    public int waveIndex;

    Chronos.Timeline time;

    private bool youAlredyWon = false;

    /// <summary>
    /// Used to set a global time scale
    /// </summary>
    public Chronos.GlobalClock clock;

    public bool CanPlayAD { get { return
                                         canPlayAD; } }

    public UnityEngine.UI.Image cursor;
    public UnityEngine.UI.Image cursor2;

    private bool canPlayAD = false;
    private UserProgressInfo _userProgressInfo;

    void Awake()
    {
        instance = this;
        pathEnemiesList = new List<Transform>();

        _userProgressInfo = InfoContainer.Instance.GetUserProgressInfo();
        stageManager = GetComponent<StageManager>();
    }

    void Start()
    {
        time = GetComponent<Chronos.Timeline>();
        GoogleAdMobController.Instance.RequestAndLoadInterstitialAd();
    }

    private float[] _wavesTimes;
    private int _waveTime;

    public int GetCurrentLevel()
    {
        return LvlNameManager.Instance.MyLevelNumber(stageManager.info.name);
    }

    public int GetTotalNumberOfWaves()
    {
        return wavesInfo.Count;
    }

    public void SubscribeToWaveChanges(Action<int> callback)
    {
        onNewWave += callback;
    }

    public void UnsubscribeFromWaveChanges(Action<int> callback)
    {
        onNewWave -= callback;
    }

    public void OnNewWave()
    {
        print("HICE UNA NUEVA WAVE");
        if (onNewWave != null)
            onNewWave(waveIndex);
    }

    /// <summary>
    /// Forces the win check on the next unpaused Update: -10 keeps the enemy count at or below zero
    /// even if a few later decrements or increments arrive.
    /// </summary>
    public void EndGame()
    {
        endWaves = true;
        activeEnemyCount = -10;
    }

    private float _time = 0;

    /// <summary>
    /// Number of spawn coroutines still running; endWaves is only set when this is zero, so the
    /// last wave finishes spawning before a win can be checked.
    /// </summary>
    private int spawningEnemies = 0;
    void Update()
    {

        // Holding the left button shows the pressed cursor image, otherwise the normal one; both
        // follow the mouse even while paused.
        if (Input.GetMouseButton(0))
        {
            cursor2.rectTransform.position = Input.mousePosition;
            cursor.gameObject.SetActive(false);
            cursor2.gameObject.SetActive(true);
        }
        else
        {
            cursor.rectTransform.position = Input.mousePosition;
            cursor.gameObject.SetActive(true);
            cursor2.gameObject.SetActive(false);
        }

        // While the timeline is stopped nothing below runs, so level time, wave timing and the win
        // check all freeze.
        if (time.timeScale <= 0)
            return;

        timeLevel += time.deltaTime;

        // A win needs all waves spawned, no enemies active, at least one baby left, and no earlier
        // win; youAlredyWon keeps this from repeating every frame.
        if (endWaves && activeEnemyCount <= 0 && babiesOnGame > 0 && !youAlredyWon)
        {
            youAlredyWon = true;
            _userProgressInfo = InfoContainer.Instance.GetUserProgressInfo();

            // The level already has a baby record, so the best result is kept: an old 4 and a new
            // 3 stores 4.
            if (_userProgressInfo.GetBabiesCount(ProgressMapManager.CurrentMapSelector) > LvlNameManager.Instance.MyLevelNumber(stageManager.info.name))
            {
                int myLevelNumber = LvlNameManager.Instance.MyLevelNumber(stageManager.info.name);

                int oldbabyCount = _userProgressInfo.GetBabiesByIndex(ProgressMapManager.CurrentMapSelector, myLevelNumber);
                int newbabyCount = babiesOnGame;

                if (oldbabyCount > newbabyCount)
                    newbabyCount = oldbabyCount;

                _userProgressInfo.AddBabiesByIndex(ProgressMapManager.CurrentMapSelector, myLevelNumber, newbabyCount);

                // When this level is the last recorded entry, an extra 0 entry is added after it.
                if (_userProgressInfo.GetBabiesCount(ProgressMapManager.CurrentMapSelector) - 1 == LvlNameManager.Instance.MyLevelNumber(stageManager.info.name) && myLevelNumber == _userProgressInfo.GetBabiesCount(ProgressMapManager.CurrentMapSelector) - 1)
                {
                    _userProgressInfo.AddNewBabie(ProgressMapManager.CurrentMapSelector, 0);
                }
            }
            else
            {
                // First clear of this level: its result is recorded, followed by a 0 entry.
                _userProgressInfo.AddNewBabie(ProgressMapManager.CurrentMapSelector, babiesOnGame);
                _userProgressInfo.AddNewBabie(ProgressMapManager.CurrentMapSelector, 0);
            }

            // Unlocks one more level only when this is the highest unlocked level, the map and
            // level manager still have more levels, and the baby records already reach past the
            // unlocked count.
            if (LvlNameManager.Instance.MyLevelNumber(stageManager.info.name) == InfoContainer.Instance.userProgressInfo.GetUnblokedCount(ProgressMapManager.CurrentMapSelector) - 1 &&
                LvlNameManager.Instance.MyLevelNumber(stageManager.info.name) < InfoContainer.Instance.GetProgressMapInfo().stagePlatformsList.Count &&
                _userProgressInfo.GetUnblokedCount(ProgressMapManager.CurrentMapSelector) < _userProgressInfo.GetBabiesCount(ProgressMapManager.CurrentMapSelector) &&
                _userProgressInfo.GetUnblokedCount(ProgressMapManager.CurrentMapSelector) < LvlNameManager.Instance.GetCurrentCount())
            {
                _userProgressInfo.UnblokedOneLevel(ProgressMapManager.CurrentMapSelector);

                int admobEnvelopes = Backend.Instance.GetAdmobEnvelopeCount() + 1;
                Backend.Instance.SetAdmobEnvelopeCount(admobEnvelopes);
            }

            _userProgressInfo.SaveProgress();

            canPlayAD = true;
            OnWin(babiesOnGame);
        }
        else
        {
            // Wave start times are absolute, because _time is never reset: with sorted starts 0,
            // 10 and 25, wave 0 fires on the first frame and wave 1 once _time reaches 10.
            if (_waveTime < _wavesTimes.Length)
            {
                if (_time < _wavesTimes[_waveTime])
                {
                    _time += time.deltaTime;
                }
                else
                {
                    // Listeners get the index of the wave about to spawn; the post-increment then
                    // hands that same index to the coroutine.
                    OnNewWave();
                    _waveTime++;
                    StartCoroutine(CoroutineSpawnEnemies(waveIndex++));
                }
            }
            else
            {
                if (spawningEnemies == 0)
                    endWaves = true;
            }
        }
    }


    private IEnumerator CoroutineSpawnEnemies(int waveIndex)
    {
        spawningEnemies++;

        // An index past the list keeps the previously assigned wave.
        if (waveIndex < wavesInfo.Count)
            this.wave = wavesInfo[waveIndex];
        StageInfos.WaveInfo wave = this.wave;

        for (int i = 0; i < wave.enemiesList.Count; i++)
        {
            float timeToSpawnEnemy;

            // offsetTime is measured from the wave's start, so each wait is the gap to the
            // previous enemy: offsets 1, 3 and 3.5 give waits of 1, 2 and 0.5.
            if (i > 0)
                timeToSpawnEnemy = wave.enemiesList[i].offsetTime - wave.enemiesList[i - 1].offsetTime;
            else
                timeToSpawnEnemy = wave.enemiesList[i].offsetTime;

            print("Tirando enemigo en: " + timeToSpawnEnemy + "seg - [" + (i + 1) + " de: " + wave.enemiesList.Count + "]");

            // Counting down with the timeline's deltaTime makes spawn delays slow, speed up or
            // pause along with the Chronos clock.
            while (timeToSpawnEnemy > 0)
            {
                timeToSpawnEnemy -= time.deltaTime;
                yield return null;
            }

            InstantiateNewEnemy(wave, i);
            // The extra yield puts at least one frame between spawns, even for equal offsets.
            yield return null;
        }

        this.spawningEnemies--;

        print("Termine wave " + (waveIndex + 1).ToString() + " de " + (wavesInfo.Count));
    }

    public void Initialize()
    {
        timeLevel = 0;
        lastTimeLevel = 0;
        babiesOnGame = 5;

        for (int ind = 0; ind < stageManager.babies.Count; ind++)
        {
            // Removing before adding keeps BabyKidnapped subscribed once even if Initialize runs
            // again.
            stageManager.babies[ind].GetComponent<ElementOutsideScreen>().OnGoOutside -= BabyKidnapped;
            stageManager.babies[ind].GetComponent<ElementOutsideScreen>().OnGoOutside += BabyKidnapped;
        }

        endWaves = false;
        wavesInfo = stageManager.info.wavesList;

        // Sorts the stage's own wave list in place, since wavesInfo is that same list; the Update
        // timing relies on ascending start times.
        wavesInfo.Sort((x, y) => x.startTime.CompareTo(y.startTime));

        _wavesTimes = wavesInfo.Select(x => x.startTime).ToArray();

        // An empty wave list throws here.
        wave = wavesInfo[0];
        waveIndex = 0;
        OnInitializationFinish();
    }

    void OnInitializationFinish()
    {
        if (onInitializationFinish != null)
            onInitializationFinish(stageManager.info);
    }

    void RemoveFromPathEnemies(GameObject enemy)
    {
        pathEnemiesList.Remove(enemy.transform);
    }

    //Instantiate enemy
    public void InstantiateNewEnemy(StageInfos.WaveInfo wave, int enemyIndex)
    {
        //Instanciar enemigo
        GameObject enemy;

        // Enemies come from a pool, so handlers from a previous use may still be attached; each is
        // removed before being added again.
        enemy = EntityFactory.sharedEntityFactory().spawnObject("Enemies");

        enemy.GetComponent<EnemiesManager>().Init(InfoContainer.Instance.GetEnemyInfo(wave.enemiesList[enemyIndex].name));

        pathEnemiesList.Add(enemy.transform);
        enemy.GetComponent<Health>().OnDead -= RemoveFromPathEnemies;
        enemy.GetComponent<Health>().OnDead -= OnEnemyDead;
        enemy.GetComponent<Health>().OnDead += OnEnemyDead;
        enemy.GetComponent<Health>().OnDead += RemoveFromPathEnemies;

        // Loot is stored in units of InfoContainer.candyValue.
        enemy.GetComponent<ThrowLoots>().dispatchedLote = wave.enemiesList[enemyIndex].dispatchedLoot / InfoContainer.candyValue;
        enemy.transform.position = this.stageManager.info.pathsList[wave.enemiesList[enemyIndex].pathIndex].initialPosition;

        // The Chronos timeline records this occurrence: the first delegate counts the enemy and
        // starts its path tween, the second runs on rewind and undoes both.
        time.Do(true, () => {
            activeEnemyCount++;

            DOTween.Kill(enemy);
            Tween tween = enemy.transform.DOPath(stageManager.pathsWps[wave.enemiesList[enemyIndex].pathIndex], enemy.GetComponent<EnemiesManager>().info.velocity, PathType.CatmullRom, PathMode.Full3D)
                .SetSpeedBased(true)
                .SetEase(Ease.Linear)
                .SetRecyclable(true)
                .OnComplete(() => OnEndEnemyTween(enemy))
                .SetRecyclable(false)
                .RegisterTimeline(enemy.GetComponent<Chronos.Timeline>());

            //Agregando el tween a todos los enemigos.
            enemy.GetComponent<DOTweenChronosController>().tween = tween;
            enemy.GetComponent<DOTweenChronosController>().gameController = this;

            // A copy of the waypoints, so later changes on the controller do not alter the stage's
            // shared path.
            enemy.GetComponent<DOTweenChronosController>().path = new List<Vector3>(stageManager.pathsWps[wave.enemiesList[enemyIndex].pathIndex]);
            enemy.GetComponent<DOTweenChronosController>().nextPathPoint = 0;

            return enemy;
        },

        (target) =>
        {
            activeEnemyCount--;
            DOTween.Kill(enemy);
        });
    }

    /// <summary>
    /// Starts a new speed-based tween along newPath and resets the controller's progress to its
    /// first point.
    /// </summary>
    public void AddEnemyTweenAtPath(GameObject enemy, Vector3[] newPath)
    {
        Tween tween = enemy.transform.DOPath(newPath, enemy.GetComponent<EnemiesManager>().info.velocity, PathType.CatmullRom, PathMode.Full3D)
                .SetSpeedBased(true)
                .SetEase(Ease.Linear)
                .SetRecyclable(true)
                .OnComplete(() => OnEndEnemyTween(enemy))
                .RegisterTimeline(enemy.GetComponent<Chronos.Timeline>());

        enemy.GetComponent<DOTweenChronosController>().nextPathPoint = 0;
        enemy.GetComponent<DOTweenChronosController>().path = new List<Vector3>(newPath);
        enemy.GetComponent<DOTweenChronosController>().tween = tween;
        enemy.GetComponent<DOTweenChronosController>().gameController = this;

    }

    /// <summary>
    /// Reached the end of its path: the enemy is no longer counted and goes back to the pool.
    /// </summary>
    public void OnEndEnemyTween(object enemy)
    {
        activeEnemyCount--;
        ((GameObject)enemy).GetComponent<EnemiesAnimationManager>().OnEndPath();
        EntityFactory.sharedEntityFactory().returnObject((GameObject)enemy, "Enemies");
    }

    void OnEnemyDead(GameObject enemy)
    {
        activeEnemyCount--;
        // Killing the transform's tweens without completing them keeps OnEndEnemyTween from also
        // running and lowering the count a second time.
        enemy.transform.DOKill();
    }

    public void BabyKidnapped(object baby)
    {
        // Null senders are ignored and do not cost a baby.
        if (baby == null)
            return;

        babiesOnGame--;

        if (babiesOnGame <= 0)
        {
            OnLose();
        }
    }

    void OnWin(int babies)
    {
        // The engine time scale is reset to 1 while the Chronos global clock eases to 0 over 3,
        // slowing the game down instead of cutting it.
        Time.timeScale = 1;

        clock.LerpTimeScale(0, 3);

        // Awards the stage's golden candies before the win listeners run.
        PlayerState.Instance.BuyGoldenCandies(stageManager.info.candiesCount);

        if (onWin != null)
            onWin(babies);
    }

    public void OnLose()
    {
        Time.timeScale = 1;        //para asegurarnos de que siempre este en 1
        clock.LerpTimeScale(0, 3);
        // Stops every spawn coroutine so no more enemies appear after a loss.
        StopAllCoroutines();
        if (onLose != null)
            onLose();                      //llamada de action .onLose

    }

}
