/*
 * Runs one placed defender from its setup to its removal. Init reads the defender's info and picks
 * how to load its Spine skeleton. It finds the player's card for this defender in the list Awake
 * loaded, takes the lifetime from that card, applies the card's upgrade level through SetUpgrade
 * and swaps in that defender's extra components by type name. SetUpgrade copies one level's stats
 * into the DefenderController and scales the "Area" child, so both must be in place first. Update
 * counts the lifetime down on the Chronos timeline, shows a warning near the end and returns the
 * defender to the "Defenders" pool at zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefenderManager : OEAManager<DefenderInfos.DefendersInfo>
{
    /// <summary>
    /// Raised only at the end of SetUpgrade(int), so the multiplier variant and
    /// SetUpgradeMultiplier never raise it.
    /// </summary>
    public System.Action OnUpgrade;

    [HideInInspector]    
    public int level;

    [Range(0,1)]
    public float multiplierDistanceForDesapearGUI = 0.8f;
    public GameObject area;
    public GameObject desapearFeedBack;
    public int defenderCost;
    
    /// <summary>
    /// Full lifetime in seconds for this card, copied into timeLeft by Init and OnDisable.
    /// </summary>
    float duration;

    /// <summary>
    /// Names attached during the previous Init, so the next Init can remove them before adding the
    /// new defender's set.
    /// </summary>
    string[] extraComponentsAttached = new string[0];
    /// <summary>
    /// The warning appears once timeLeft falls below this many seconds.
    /// </summary>
    public float timeToGiveUnspawnFeedBack = 3f;
    public float timeLeft;

    public int maxLevelAvailable;
	public bool maxLevel;

    public float upgradeMultiplier = 1f;

    /// <summary>
    /// Makes the alert and the warning placement run once per lifetime; OnDisable clears it.
    /// </summary>
    bool GUIOn;

    Chronos.Timeline time;

    List<PlayFabLogin.CardsLevelData.CardLevelData> _allCards;
    DefenderController _defenderController;

    //whether the skin has already been applied to this defender
    bool hasSkin = false;
    
    /// <summary>
    /// Build also finds the "Area" child, which SetUpgrade scales.
    /// </summary>
    public override void Build()
    {
        name = "Defender";

        area = transform.Find("Area").gameObject;
    }

    /// <summary>
    /// Resets the countdown and hides the warning, so a defender spawned again from the pool starts
    /// with its full time.
    /// </summary>
    private void OnDisable()
    {
        timeLeft = duration;
        desapearFeedBack.gameObject.SetActive(false);
        GUIOn = false;
    }

    private void Update()
    {
        // Scaled by the Chronos timeline, so a paused timeline (timeScale 0) stops the countdown.
        timeLeft -= Time.deltaTime * time.timeScale;
        if(timeLeft < timeToGiveUnspawnFeedBack && !GUIOn)
        {
            GameController.Instance.alertController.Alert(GameController.Instance.GetCurrentLevel());
            GUIOn = true;
            desapearFeedBack.gameObject.SetActive(true);
            
            desapearFeedBack.transform.position = this.GetComponent<Collider2D>().bounds.center;
            // Random.Range with ints excludes the upper bound, so 0 to 3 selects right, left, up
            // or down of the collider centre.
            switch(Random.Range(0, 4)){
                case 0:
                    desapearFeedBack.transform.position += new Vector3(this.GetComponent<Collider2D>().bounds.extents.x * multiplierDistanceForDesapearGUI, 0 , 0);
                    break;
                case 1:
                    desapearFeedBack.transform.position += new Vector3(-this.GetComponent<Collider2D>().bounds.extents.x * multiplierDistanceForDesapearGUI, 0 , 0);
                    break;
                case 2:
                    desapearFeedBack.transform.position += new Vector3(0, this.GetComponent<Collider2D>().bounds.extents.y * multiplierDistanceForDesapearGUI, 0);
                    break;
                case 3:
                    desapearFeedBack.transform.position += new Vector3(0, -this.GetComponent<Collider2D>().bounds.extents.y * multiplierDistanceForDesapearGUI, 0);
                    break;
            }
        }

        // Past zero the defender goes back to the pool and the upgrade menu of the first
        // UpgradeAnimationController in the scene is closed.
        if(timeLeft < 0)
        {
            PoolManager.sharedManager().getPoolByName("Defenders").Unspawn(gameObject);
            FindObjectOfType<UpgradeAnimationController>().CloseMenuUpgrade();
        }
    }

    /// <summary>
    /// Fraction of the lifetime still left: 15 of 30 seconds gives 0.5, and it is 1 right after
    /// Init.
    /// </summary>
    public float ReturnSellMultiplier()
    {
        return timeLeft/duration;
    }

    /// <summary>
    /// With null info only the field is assigned and nothing else is set up.
    /// </summary>
    public override void Init(DefenderInfos.DefendersInfo info)
    {
        this.info = info;
        if(info != null)
        {
            upgradeMultiplier = 1;

            //spine instance with different skeleton data (Contort has different objects)
            if (info.name != "TheContortionist")
            {
                SetSkeletonDataAsset();
            }
            else
            {
                SetSkeletonDataAssetContort();
            }
            // Cached here because SetUpgrade, called below, fills this controller.
            _defenderController = GetComponent<DefenderController>();

            //Load cards data
            PlayFabLogin.CardsLevelData.CardLevelData cardInfo = _allCards.First(defender => defender.name == info.name);
            // Enum.Parse throws if the card name is not a member of AllCards.
            PlayerState.PlayerInventory.Card.AllCards card = (PlayerState.PlayerInventory.Card.AllCards)System.Enum.Parse(typeof(PlayerState.PlayerInventory.Card.AllCards), cardInfo.name);
            duration = CardLevelController.Instance.GetTimeLeft(card);
            timeLeft = duration;

            SetUpgrade(cardInfo.level - 1); //upgrade level = level - 1

            // The buy cost is taken from the entry for the card's level, e.g. level 3 reads
            // upgrades[2].
            defenderCost = info.upgrades[cardInfo.level - 1].costToBuy;

            gameObject.name = info.name;

            maxLevelAvailable = info.upgrades.Count;

            // Removes the components attached during the previous Init, so a pooled instance keeps
            // none of another defender's abilities.
            DetachExtraComponents(extraComponentsAttached);
            _defenderController.attackDisable = info.attackDisable;

            //upgrade level abilities
            List<string> componentsList = new List<string>();
            for (int i = 0; i < info.extraComponents.Count; ++i)
            {
                componentsList.Add(info.extraComponents[i].name);
            }
            AttachExtraComponents(componentsList.ToArray());
        }
    }

    /// <summary>
    /// Init searches this list, so it must be loaded before Init runs.
    /// </summary>
    private void Awake()
    {
        _allCards = Backend.Instance.playerPrefsBackend.LoadCards();
    }

    private void Start()
    {
        area = transform.Find("Area").gameObject;
        // Update reads timeScale from this timeline.
        time = this.GetComponent<Chronos.Timeline>();
    }

    /// <summary>
    /// Throws on an index outside info.areasSize or info.upgrades. The area is scaled evenly in x
    /// and y, with z set to 0.
    /// </summary>
    public void SetUpgrade(int level)
    {
        this.level = level;

        area.transform.localScale = new Vector3(info.areasSize[level].areaSize, info.areasSize[level].areaSize, 0);

        DefenderInfos.UpgradeDefendersInfo upgradeInfo = info.upgrades[level];
        DefenderController.DefenderControllerInfo defenderInfo = new DefenderController.DefenderControllerInfo();

        defenderInfo.defenderName = info.name;
        // The controller gets the 1-based level.
        defenderInfo.defenderLevel = level + 1;

        defenderInfo.attackCooldown = upgradeInfo.coolDown;
        defenderInfo.attackDamage = upgradeInfo.damage;
        defenderInfo.areaSelected = upgradeInfo.areaSelected;
        defenderInfo.attackType = upgradeInfo.attackType;

        defenderInfo.costToBuy = upgradeInfo.costToBuy;
        defenderInfo.costToSell = upgradeInfo.costToSell;
        _defenderController.FillDefenderController(defenderInfo);

        // The skin is set to index 0 on the first call only; hasSkin is never cleared, so later
        // levels keep it.
        if (!hasSkin)
        {
            GetComponent<ChangeSpineAnimationSkin>().ChangeSkin(0);
            hasSkin = true;
        }

        if(info.name != "TheContortionist")
            GetComponent<Attack>().attackType = upgradeInfo.attackType;

        // Flags the last level: with 3 area sizes, level 2 gives 3 >= 3.
        if(level+1 >= info.areasSize.Count)
        {
            maxLevel = true;
        }
        else
        {
            maxLevel = false;
        }

        //for upgrade animation
        if(OnUpgrade != null)
        {
            OnUpgrade();
        }
    }

    /// <summary>
    /// Scales area, damage and selection area by the multiplier and divides the cooldown by it:
    /// with 2, a cooldown of 1.0 becomes 0.5 and damage 10 becomes 20. Level, skin, attack type,
    /// maxLevel and OnUpgrade are left unchanged.
    /// </summary>
    public void SetUpgrade(int level, float multiplier)
    {
        area.transform.localScale = new Vector3(info.areasSize[level].areaSize*multiplier, info.areasSize[level].areaSize*multiplier, 0);

        DefenderInfos.UpgradeDefendersInfo upgradeInfo = info.upgrades[level];
        DefenderController.DefenderControllerInfo defenderInfo = new DefenderController.DefenderControllerInfo();

        defenderInfo.defenderName = info.name;
        defenderInfo.defenderLevel = level + 1;

        defenderInfo.attackCooldown = upgradeInfo.coolDown/multiplier;
        defenderInfo.attackDamage = upgradeInfo.damage*multiplier;
        defenderInfo.areaSelected = upgradeInfo.areaSelected*multiplier;
        defenderInfo.attackType = upgradeInfo.attackType;

        defenderInfo.costToBuy = upgradeInfo.costToBuy;
        defenderInfo.costToSell = upgradeInfo.costToSell;
        _defenderController.FillDefenderController(defenderInfo);
    }

    public void SetUpgradeMultiplier(float multiplier)
    {
        SetUpgrade(level, multiplier);
    }

    /// <summary>
    /// Tries the next level and rolls back past the last area size: with 3 entries, level 2 stays 2
    /// and false is returned.
    /// </summary>
    public bool Upgrade()
    {
        level++;
        if (level >= info.areasSize.Count)
        {
            level--;
            return false;
        }

        SetUpgrade(level);
        return true;
    }
    
    //Loads external spine animation
    public void SetSkeletonDataAsset()
    {
        Spine.Unity.SkeletonDataAsset skeletonDataAsset = (Spine.Unity.SkeletonDataAsset)Resources.Load(info.skeletonDataAsset, typeof(Spine.Unity.SkeletonDataAsset));

        GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = skeletonDataAsset;
        GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);

        GetComponent<DefendersAnimationManager>().animationsFolderName = info.skeletonDataAsset.Substring(0, info.skeletonDataAsset.LastIndexOf("/") + 1);
        GetComponent<DefendersAnimationManager>().SetAnimatorOverrideController();
        GetComponent<DefendersAnimationManager>().SetAudio();
    }

    /// <summary>
    /// Keeps the skeleton data asset already on the component and only re-initialises it before
    /// rebinding animations and audio.
    /// </summary>
    public void SetSkeletonDataAssetContort()
    {
        GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);

        GetComponent<DefendersAnimationManager>().animationsFolderName = info.skeletonDataAsset.Substring(0, info.skeletonDataAsset.LastIndexOf("/") + 1);
        GetComponent<DefendersAnimationManager>().SetAnimatorOverrideController();
        GetComponent<DefendersAnimationManager>().SetAudio();
    }
    
    //Attach components for upgrades and abilities
    public void AttachExtraComponents(string[] componentsNames)
    {
        for (int i = 0; i < componentsNames.Length; ++i)
        {
            System.Type type = System.Type.GetType(componentsNames[i]);
            if (type != null)
                gameObject.AddComponent(type);
        }

        extraComponentsAttached = componentsNames;
    }
    
    /// <summary>
    /// For each name, removes the first component of that type name; Unity destroys it at the end
    /// of the frame. The record is cleared whatever was passed in.
    /// </summary>
    public void DetachExtraComponents(string[] componentsNames)
    {
        for (int i = 0; i < componentsNames.Length; ++i)
        {
            Component component = GetComponent(componentsNames[i]);
            if (component != null)
                Destroy(component);
        }

        extraComponentsAttached = new string[0];
    }
}
