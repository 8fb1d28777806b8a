/*
 * Drives one hero purchase slot in the HUD: it shows the price and portrait, greys itself out when
 * the wallet can't cover the price, and gates dragging a hero onto the field. Initialize must run
 * first, because it wires the wallet, the spawner and the tint controller's cooldown event, and
 * every other method reads those references. Wallet changes, the tint controller's
 * cooldown-finished event and the spawner's spawn event each update the shared spawnEnabled and
 * canAffordIt flags, and those flags switch dragHero.dragEnabled. A spawn starts the cooldown, and
 * dragging comes back only when both the cooldown has run out and the price is affordable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TintMaskMaterialController))]
[RequireComponent(typeof(DragHero))]
public class HeroSlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image slot;
    public Sprite slotHighlighted;
    public Sprite slotNormal;

    public Text priceLabel;
    public Shadow priceShadow;

    public Image CandyIcon;
    public Color standardTextColor;
    public Color stadardShadowColor;
    public Color notEnoughCandiesTextColor;
    public Color notEnoughCandiesShadowColor;

    public Image heroPortrait;
    public Sprite beardedLadyPortrait;
    public Sprite elephantPortrait;
    public Sprite fireblowerPortrait;
    public Sprite jugglerPortrait;
    public Sprite magicianPortrait;
    public Sprite mimePortrait;
    public Sprite monkeyPortrait;
    public Sprite oldStrongManPortrait;

    public TintMaskMaterialController tintMaskController;

    public DragHero dragHero;

    /// <summary>
    /// The shadow offset is flipped in the unaffordable state, from (4.5, -4.5) to (-2, 2).
    /// </summary>
    private Vector2 standardShadowDistance = new Vector2(4.5f, -4.5f);
    private Vector2 notEnoughCandiesShadowDistance = new Vector2(-2f, 2f);

    private HeroSlotInfo heroSlotInfo;
    private Wallet wallet;
    private SpawnDefender spawnDefender;

    /// <summary>
    /// spawnEnabled mirrors dragHero.dragEnabled and is checked on pointer-down, while canAffordIt
    /// is set by the wallet handlers and read when the cooldown ends.
    /// </summary>
    private bool spawnEnabled;
    private bool canAffordIt;

    /// <summary>
    /// It starts at 0, so before the first spawn CooldownHasFinished is true only once Time.time
    /// passes cooldownTime.
    /// </summary>
    private float timeOfLastSpawn;

    /// <summary>
    /// Call once before use, since the later setup steps and the wallet callback dereference
    /// heroSlotInfo, wallet and spawnDefender.
    /// </summary>
    public void Initialize(Wallet wallet, HeroSlotInfo heroSlotInfo, SpawnDefender spawnDefender)
    {
        this.wallet = wallet;
        this.heroSlotInfo = heroSlotInfo;
        this.spawnDefender = spawnDefender;

        priceLabel.text = this.heroSlotInfo.price.ToString();

        spawnEnabled = true;

        tintMaskController.OnCooldownFinish += CooldownFinished;

        SetupWallet();
        SetupDragHero();
        SetupHeroPortrait();

        EnableSlot();
    }

    private void SetupWallet()
    {
        wallet.valueChange += OnPlayerCandyAmountChange;
        // The handler is invoked right away with the current balance so the colors and drag state
        // match it before the first change event arrives.
        OnPlayerCandyAmountChange(wallet.money);
    }

    private void SetupDragHero()
    {
        dragHero.spawner = spawnDefender;
        dragHero.defender = heroSlotInfo.heroCard;
    }

    /// <summary>
    /// A card with no matching case leaves the portrait sprite unchanged.
    /// </summary>
    private void SetupHeroPortrait()
    {
        switch (heroSlotInfo.heroCard)
        {
            case PlayerState.PlayerInventory.Card.AllCards.TheBeardedLady:
                heroPortrait.sprite = beardedLadyPortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheElephant:
                heroPortrait.sprite = elephantPortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheFireblower:
                heroPortrait.sprite = fireblowerPortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheJuggler:
                heroPortrait.sprite = jugglerPortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheMagician:
                heroPortrait.sprite = magicianPortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheMime:
                heroPortrait.sprite = mimePortrait;
                break;
            case PlayerState.PlayerInventory.Card.AllCards.TheMonkey:
                heroPortrait.sprite = monkeyPortrait;
                break;
			case PlayerState.PlayerInventory.Card.AllCards.TheOldStrongman:
				heroPortrait.sprite = oldStrongManPortrait;
                break;
        }
    }

    /// <summary>
    /// Both checks guard against disabling before Initialize has assigned the references.
    /// </summary>
    private void OnDisable()
    {
        if (spawnDefender != null)
        {
            spawnDefender.OnDefenderSpawn -= OnDefenderSpawn;
        }

        if (wallet != null)
        {
            wallet.valueChange -= OnPlayerCandyAmountChange;
        }
    }

    /// <summary>
    /// Raised by the spawner after this slot subscribed on pointer-down; it locks dragging, starts
    /// the tint cooldown and stamps the spawn time that CooldownHasFinished measures from.
    /// </summary>
    public void OnDefenderSpawn()
    {
        DisableDrag();
        tintMaskController.StartCooldown(heroSlotInfo.cooldownTime);

        timeOfLastSpawn = Time.time;
    }

    /// <summary>
    /// Example: with cooldownTime 5 and a spawn at t = 10, this returns false at t = 15 and true at
    /// t = 15.1.
    /// </summary>
    private bool CooldownHasFinished()
    {
        return (Time.time - timeOfLastSpawn) > heroSlotInfo.cooldownTime;
    }

    /// <summary>
    /// Example with price 50: an amount of 40 greys the slot and blocks dragging, and 60 restores
    /// the normal look but re-enables dragging only if the cooldown is over.
    /// </summary>
    private void OnPlayerCandyAmountChange(int newAmount)
    {
        if (newAmount >= heroSlotInfo.price)
        {
            StandardSetup();

            if (CooldownHasFinished())
            {
                EnableDrag();
            }
        }
        else
        {
            NotEnoughCandiesSetup();
            DisableDrag();
        }
    }

    private void StandardSetup()
    {
        priceLabel.color = standardTextColor;

        priceShadow.effectColor = stadardShadowColor;
        priceShadow.effectDistance = standardShadowDistance;

        slot.sprite = slotNormal;
        // During a cooldown the material is left as it is, so affording the price doesn't undo the
        // cooldown tint; CooldownFinished restores it later.
        if (CooldownHasFinished())
            tintMaskController.RestoreTargetMaterial();

        canAffordIt = true;
    }

    private void NotEnoughCandiesSetup()
    {
        priceLabel.color = notEnoughCandiesTextColor;

        priceShadow.effectColor = notEnoughCandiesShadowColor;
        priceShadow.effectDistance = notEnoughCandiesShadowDistance;

        slot.sprite = slotNormal;
        tintMaskController.GreyItOut();

        canAffordIt = false;
    }

    /// <summary>
    /// Only visuals are hidden here; the drag and spawn flags are untouched.
    /// </summary>
    public void DisableSlot()
    {
        slot.gameObject.SetActive(false);
        heroPortrait.gameObject.SetActive(false);
        priceLabel.gameObject.SetActive(false);
        CandyIcon.gameObject.SetActive(false);
    }

    public void EnableSlot()
    {
        slot.gameObject.SetActive(true);
        heroPortrait.gameObject.SetActive(true);
        priceLabel.gameObject.SetActive(true);
        CandyIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// A press is ignored while dragging is locked or the slot is unaffordable. Otherwise the slot
    /// listens for the spawn so that a hero placed from it starts this slot's cooldown.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!spawnEnabled || !canAffordIt)
        {
            return;
        }

        slot.sprite = slotHighlighted;

        spawnDefender.OnDefenderSpawn += OnDefenderSpawn;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        slot.sprite = slotNormal;
    }

    /// <summary>
    /// If the player can't afford the hero when the cooldown ends, the slot stays grey and locked
    /// until a wallet change re-enables it.
    /// </summary>
    private void CooldownFinished()
    {
        if (canAffordIt)
        {
            EnableDrag();

            tintMaskController.RestoreTargetMaterial();
        }
    }

    public void DisableDrag()
    {
        spawnEnabled = false;
        dragHero.dragEnabled = false;
    }

    private void EnableDrag()
    {
        spawnEnabled = true;
        dragHero.dragEnabled = true;
    }
}
