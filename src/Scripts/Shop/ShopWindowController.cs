/*
 * Drives a shop window whose background is a Spine skeleton. OpenShop stores the option string and
 * subscribes to the window animation's Complete event. When the "intro" animation completes on
 * track 0, the window switches to its looping animation, pops the title in, and SetupShop maps the
 * string to a PlayerElements value. It then shows the matching panel (golden candy, gems or the
 * ringmaster life ticket), queues a button-press animation on track 1 and scales that panel's
 * items in. The Spine animation states are cached in OnEnable, and the setup code relies on them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class ShopWindowController : MonoBehaviour {

    public PlayerElements shopType;
    public float timeBetweenCardIntro = 0.05f;
    public Text shopText;

    // Container
    public Transform itemContainer;
    public Transform gemsShopContainer;
    public ScrollRect scrollRect;

    // Item Containers
    public GameObject candyFirstRow;
    public GameObject gemsFirstRow;
    public GameObject candySecondRow;
    public GameObject gemsSecondRow;

    public GameObject shopItemPrefab;
    public GameObject powerUpItemPrefab;

    // Candys
    public Sprite GoldenCandyBackground;
    public Sprite GoldenCandyIcon;

    public Sprite flavorCandies;
    public Sprite flavorPopcorn;
    public Sprite flavorBag;
    public Sprite flavorBucket;

    public GameObject mediumChest;
    public GameObject mediumChestPriceTag;
    public Text mediumChestPrice;
    public Text mediumChestCandyAmount;

    public GameObject bigChest;
    public GameObject bigChestPriceTag;
    public Text bigChestPrice;
    public Text bigChestCandyAmount;

    // Gems
    public Sprite GemsBackground;
    public Sprite GemsIcon;

    public Sprite flavorGems;
    public Sprite flavorPopcornGems;
    public Sprite flavorBagGems;
    public Sprite flavorBucketGems;

    public GameObject mediumChestGems;
    public GameObject mediumChestGemsPriceTag;
    public Text mediumChestGemsPrice;
    public Text mediumChestGemsAmount;

    public GameObject bigChestGems;
    public GameObject bigChestGemsPriceTag;
    public Text bigChestGemsPrice;
    public Text bigChestGemsAmount;

    // Ticket
    public GameObject ticketRingmaster;
    public GameObject ticketRingmasterSkeleton;
    public GameObject ticketRingmasterButton;
    public int boosterRefillPrice;
    public Text ticketRingmasterButtonLabel;

    // PowerUps
    public GameObject leftScrollShadow;
    public GameObject rightScrollShadow;

    // Lion
    public Sprite LionBackground;
    public Sprite RingMasterBackgroupnd;
    public Sprite FortuneTellerBackground;

    public Sprite lionIcon;
    public Sprite ringmasterIcon;
    public Sprite fortunetellerIcon;

    /// <summary>
    /// Cached on the first enable; every setup method and OnSell dereferences these, so OnEnable
    /// must have run first.
    /// </summary>
    private Spine.AnimationState windowAnimationState;
    private Spine.AnimationState ringmasterAnimationState;

    /// <summary>
    /// Keeps the option string between OpenShop and the intro-complete callback, which cannot
    /// receive it directly.
    /// </summary>
    private string shopOptions;

    public SkeletonGraphic background;

    private void OnEnable() {
        CheckForAnimationStates();
    }

    /// <summary>
    /// The null checks make this run only once, so enabling the window again reuses the same
    /// states.
    /// </summary>
    private void CheckForAnimationStates() {
        // Setup the animation component if its not setup yet
        if (windowAnimationState==null) {
            SkeletonGraphic myImage = background.GetComponent<SkeletonGraphic>();
            windowAnimationState = myImage.AnimationState;
        }

        // Setup the animation component if its not setup yet
        if (ringmasterAnimationState==null) {
            SkeletonGraphic myImage = ticketRingmasterSkeleton.GetComponent<SkeletonGraphic>();
            ringmasterAnimationState = myImage.AnimationState;
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start on an active object, so the animation states are already
    /// cached when the window hides itself here.
    /// </summary>
    private void Start() {
        this.gameObject.SetActive(false);
    }

    private void Parse() {
    }

    /// <summary>
    /// Doesn't build the shop itself; the contents appear only when an animation named "intro"
    /// completes on track 0 of the window skeleton.
    /// </summary>
    public void OpenShop(string shopOptions) {
        if (gameObject.transform.localPosition.z != 0)
        {
            Vector3 position = gameObject.transform.localPosition;
            position.z = 0;
            gameObject.transform.localPosition = position;
        }

        // The title starts at zero scale so that it can pop in after the intro.
        shopText.rectTransform.localScale = Vector3.zero;
        this.shopOptions = shopOptions;
        // Removing before adding keeps exactly one subscription, even if OpenShop is called
        // several times. The handler stays attached afterwards, and the name check in
        // SetupShopAfterIntro filters out later completions.
        windowAnimationState.Complete -= SetupShopAfterIntro;
        windowAnimationState.Complete += SetupShopAfterIntro;
    }

    private void SetupShopAfterIntro(Spine.AnimationState animState, int index, int loopCount) {
        // Complete also fires for "loop" iterations and for "celebrating" from OnSell, so only a
        // finished "intro" on track 0 may continue.
        if(animState.GetCurrent(0) == null || animState.GetCurrent(0).Animation.Name != "intro") return;
        windowAnimationState.SetAnimation(0, "loop", true);
        // Waits 0.2 s and then grows the title to full size over 0.2 s, with OutBack giving a
        // slight overshoot.
        shopText.rectTransform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        SetupShop(shopOptions);
    }

    /// <summary>
    /// Accepts "GoldenCandy", "Gems" or "Lives". Any other string becomes PlayerElements.None, and
    /// no branch below handles None, so the window keeps its current contents.
    /// </summary>
    public void SetupShop(string shopOptions) {
        // Get Options from shopOption
        shopType = ShopWindowOptions.ConvertStringToPlayerElements(shopOptions);

        switch (shopType) {
            case PlayerElements.GoldenCandy:
                SetupGoldenCandyShop();
                break;
            case PlayerElements.Gems:
                SetupGemsShop();
                break;
            case PlayerElements.Lives:
                SetupLifeShop();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows only the candy container. The press animation goes on track 1 so that it plays over
    /// the looping animation on track 0.
    /// </summary>
    private void SetupGoldenCandyShop() {
        // Disables the scroll
        scrollRect.gameObject.SetActive(false);

        // Disables the booster
        ticketRingmaster.SetActive(false);

        // Enable candy container
        itemContainer.gameObject.SetActive(true);

        // Disable Gems container
        gemsShopContainer.gameObject.SetActive(false);

        windowAnimationState.AddAnimation(1, "btn-1-press", false, 0);

        // Medium Chest
        mediumChest.transform.DOScale(1.3f, 0.1f).SetEase(Ease.OutBack);
        mediumChestPriceTag.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.1f);

        // Big chets
        bigChest.transform.DOScale(1.3f, 0.1f).SetEase(Ease.OutBack);
        bigChestPriceTag.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.1f);
    }

    /// <summary>
    /// Same sequence as the candy shop, but with the gems container, the gems chests and the
    /// "btn-3-press" animation.
    /// </summary>
    private void SetupGemsShop() {
        // Disables the scroll
        scrollRect.gameObject.SetActive(false);;

        // Disables the booster
        ticketRingmaster.SetActive(false);

        // Disable candy container
        itemContainer.gameObject.SetActive(false);

        // Enable Gems container
        gemsShopContainer.gameObject.SetActive(true);

        windowAnimationState.AddAnimation(1, "btn-3-press", false, 0);

        // Medium Chest
        mediumChestGems.transform.DOScale(1.3f, 0.1f).SetEase(Ease.OutBack);
        mediumChestGemsPriceTag.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.1f);

        // Big Chest
        bigChestGems.transform.DOScale(1.3f, 0.1f).SetEase(Ease.OutBack);
        bigChestGemsPriceTag.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.1f);
    }

    /// <summary>
    /// Shows only the ringmaster ticket. The ringmaster skeleton plays "collecting" once and then
    /// the queued "loop" repeats.
    /// </summary>
    private void SetupLifeShop() {
        // Disables the scroll
        scrollRect.gameObject.SetActive(false);

        // Disable candy container
        itemContainer.gameObject.SetActive(false);

        // Disable Gems container
        gemsShopContainer.gameObject.SetActive(false);

        // Enables the booster
        ticketRingmaster.SetActive(true);

        windowAnimationState.AddAnimation(1, "btn-2-press", false, 0);
        ticketRingmasterSkeleton.transform.DOScale(1f, 0.1f).SetEase(Ease.OutBack);
        ticketRingmasterButton.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.1f);

        ringmasterAnimationState.SetAnimation(0, "collecting", false);
        ringmasterAnimationState.AddAnimation(0, "loop", true, 0);
    }

    /// <summary>
    /// Activates every child of the scroll content and then scales them all in, so cards that were
    /// hidden are shown again.
    /// </summary>
    private void SetupPowerUpShop() {
        // Disable candy container
        itemContainer.gameObject.SetActive(false);

        // Disable Gems container
        gemsShopContainer.gameObject.SetActive(false);

        // Disables the booster
        ticketRingmaster.SetActive(false);

        // Sets the scroll
        scrollRect.gameObject.SetActive(true);

        windowAnimationState.AddAnimation(1, "btn-3-press", false, 0);

        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            scrollRect.content.GetChild(i).gameObject.SetActive(true);
        }

        PopPowerUps();
    }

    /// <summary>
    /// A horizontal scrollbar value of 0 puts the scroll at its left end; the Lion and Fortune
    /// Teller variants use 0.5 for the middle and 1 for the right end.
    /// </summary>
    private void SetupRingMasterShop() {
        SetupPowerUpShop();
        scrollRect.horizontalScrollbar.value = 0.0f;
    }

    private void SetupLionShop() {
        SetupPowerUpShop();
        scrollRect.horizontalScrollbar.value = 0.5f;
    }

    private void SetupFortuneTellerShop() {
        SetupPowerUpShop();
        scrollRect.horizontalScrollbar.value = 1.0f;
    }

    /// <summary>
    /// Every card grows to 0.75 over 0.3 s at the same time.
    /// </summary>
    private void PopPowerUps() {
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            scrollRect.content.GetChild(i).DOScale(0.75f, 0.3f).SetEase(Ease.OutBack);;
        }
    }

    /// <summary>
    /// Resets the title so that the next opening starts hidden again, even if the window was closed
    /// mid-tween.
    /// </summary>
    private void OnDisable() {
        shopText.rectTransform.localScale = Vector3.zero;
    }

    private void DisablePowerUpCards() {
        scrollRect.gameObject.SetActive(false);
    }

    private void DisableGoldenCandyItems() {
        itemContainer.gameObject.SetActive(false);
    }

    private void DisableGemsItems() {
        gemsShopContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks the ticket skeleton and its button to zero in 0.1 s; InBack pulls back slightly
    /// before shrinking.
    /// </summary>
    private void ScaleRingmasterToZero() {
        ticketRingmasterSkeleton.transform.DOScale(0, 0.1f).SetEase(Ease.InBack);
        ticketRingmasterButton.transform.DOScale(0, 0.1f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// Plays "celebrating" once and then returns to "loop". Its Complete event does not rebuild the
    /// shop, because the name check only accepts "intro".
    /// </summary>
    public void OnSell() {
        windowAnimationState.SetAnimation(0, "celebrating", false);
        windowAnimationState.AddAnimation(0, "loop", true, 0);
    }
}
