/*
 * Runs a draggable card that places a defender. The card is enabled or greyed out as the wallet
 * balance crosses its cost, and it is animated back or onto a platform when released. Start caches
 * components, reads the price and localized name for the DragHero's defender from
 * CardLevelController, and subscribes to wallet changes, cooldown end and drag start. OnStartDrag
 * hooks ReleaseCard to the spawner's release event, and ReleaseCard unhooks itself. A null
 * platform sends the card home; otherwise the card shrinks onto the platform, and ResetCard snaps
 * it back and starts a cooldown. OnCoolDownFinish then re-checks the balance.
 */
using DFTGames.Localization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SimpleDrag))]
public class CardController : MonoBehaviour
{
    public TintMaskMaterialController tintMask;
    public Transform initialPosition;
    public Image raycastImage;
    public GameObject powerup;
    public Text Cost_Text;
    public Text Cost_Text2;
    public GameObject shadow;
    public Vector3 shadowInitialPosition;
    public Vector3 shadowInitialScale;
    public SimpleDrag simpleDrag;
    public PowerUpType type;
    public Text cardNameText;
    public Text cardNameText2;
    private PlayerState playerState;
    private bool dragEnabled = false;
    private int price;
    public DragHero dragHero;
    public Canvas canvas;
    public Wallet wallet;
    public float distanceFromInitialPosition = 2f;
    public float coolDown = .5f;

   
    public string defender = "";



    // Use this for initialization
    void Start()
    {
        GetPlayerState();
        CheckForSimpleDrag();
        // Capture the shadow's starting scale and position so ResetCard can restore them after a
        // drop.
        shadowInitialScale = shadow.transform.localScale;
        shadowInitialPosition = shadow.transform.position;
        tintMask.OnCooldownFinish += OnCoolDownFinish;

        wallet.valueChange += OnPlayerCandyAmountChange;
        price = CardLevelController.Instance.GetCostToBuy(GetComponent<DragHero>().defender);
        // Apply the current balance right away so the card starts in the correct enabled or greyed
        // state before any change event arrives.
        OnPlayerCandyAmountChange(wallet.money);
        Cost_Text.text = price.ToString();
        Cost_Text2.text = price.ToString();
        cardNameText.text =LocalizeBase.GetLocalizedString(CardLevelController.Instance.GetCardName(GetComponent<DragHero>().defender));
        cardNameText2.color = Color.gray;
        cardNameText2.text = LocalizeBase.GetLocalizedString(CardLevelController.Instance.GetCardName(GetComponent<DragHero>().defender));
        simpleDrag.OnStartDrag += OnStartDrag;
    }

    private void OnPlayerCandyAmountChange(int newAmount)
    {
        // Compares against wallet.CalculateCost(price), not the raw price; a balance exactly equal
        // to that cost enables the card.
        if (newAmount >= wallet.CalculateCost(price))
        {


            // During cooldown a sufficient balance does not re-enable the card; OnCoolDownFinish
            // re-runs this check once the cooldown ends.
            if (!tintMask.isInCooldown)
            {
                EnableCard();
            }


        }
        else
        {
            DisableCard();
        }
    }

    private void CheckPowerUpAmount()
    {
        EnableCard();
    }

    private void GetPlayerState()
    {
        GameObject manager = GameObject.Find("GlobalManager");
        playerState = manager.GetComponent<PlayerState>();
    }

    private void CheckForSimpleDrag()
    {
        simpleDrag = GetComponent<SimpleDrag>();
    }

    public void OnCoolDownFinish()
    {
        OnPlayerCandyAmountChange(wallet.money);
    }

    private void DisableCard()
    {
        tintMask.GreyItOut();
        dragEnabled = false;
        simpleDrag.enabled = false;
        dragHero.dragEnabled = false;
        // The collider is switched off together with the drag components, so a greyed card cannot
        // be picked up.
        GetComponent<BoxCollider2D>().enabled = false;
        cardNameText.color = Color.gray;
    }

    private void EnableCard()
    {
        dragEnabled = true;
        simpleDrag.enabled = true;
        tintMask.RestoreTargetMaterial();
        dragHero.dragEnabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        cardNameText.color = Color.white;
    }

    public void OnStartDrag()
    {


        // dragEnabled gates only the lift visuals; the release subscription below is added
        // regardless.
        if (dragEnabled)
        {
            shadow.GetComponent<Image>().DOFade(.7f, .3f);
            GetComponent<RectTransform>().DORotateQuaternion(Quaternion.identity, .3f);
        }
        // ReleaseCard removes this handler on the next release, so each drag start listens for
        // exactly one release.
        dragHero.spawner.OnReleaseDefender += ReleaseCard;
    }

    private void OnTweenComplete()
    {
        ResetCard();
    }
    public void ReleaseCard(GameObject defender, Transform platformPosition)
    {

        if(dragHero != null){
            dragHero.spawner.OnReleaseDefender -= ReleaseCard;
        }




        // Stop the lift tweens from OnStartDrag so they do not fight the return or drop animation.
        transform.DOKill();
        GetComponent<RectTransform>().DOKill();

        // A null platform means the defender was not placed: the card tweens back to its initial
        // pose and the shadow fades out.
        if (platformPosition == null)
        {
            transform.DOMove(initialPosition.position, .3f).SetEase(Ease.InCubic);
            GetComponent<RectTransform>().DORotateQuaternion(initialPosition.rotation, .1f);
            shadow.GetComponent<Image>().DOFade(0, .3f);
        }
        else
        {
            RectTransform canvasRect = canvas.GetComponent<RectTransform>();
            Vector2 position = Camera.main.WorldToViewportPoint(platformPosition.position);
            Vector2 positionInCanvas = new Vector2((-(canvasRect.sizeDelta.x - (position.x * canvasRect.sizeDelta.x)) + (canvasRect.sizeDelta.x * .5f)), (position.y * canvasRect.sizeDelta.y));
            GetComponent<RectTransform>().DOMove(platformPosition.position, .1f);
            shadow.GetComponent<Image>().DOFade(1, .3f).SetEase(Ease.InBack);
            shadow.transform.DOLocalMove(transform.Find("Card").localPosition, .4f).SetDelay(.1f).SetEase(Ease.InBack);
            // When the 0.1 s delay and 0.5 s shrink finish, OnTweenComplete calls ResetCard.
            transform.DOScale(.5f, .5f).SetDelay(.1f).SetEase(Ease.InBack).OnComplete(OnTweenComplete);
        }


    }



    private void ResetCard()
    {
        // Shakes the camera, snaps the card and shadow back to their captured poses, hides the
        // shadow with alpha 0, and starts the cooldown.
        Camera.main.DOShakePosition(0.2f, .1f, 10, 90);
        transform.position = initialPosition.position;
        transform.rotation = initialPosition.rotation;
        transform.localScale = initialPosition.localScale;
        shadow.transform.position = shadowInitialPosition;
        shadow.transform.localScale = shadowInitialScale;
        shadow.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        tintMask.StartCooldownAt(coolDown, .5f);
        // The collider stays off until EnableCard runs after the cooldown ends and the balance is
        // re-checked.
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
