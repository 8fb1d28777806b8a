// The ProgressMap scene's windows as the editor had them, under the scene's UI canvas: the deck window (five deck
// slots, the hero card list from a card model prefab, card info, "not enough candies", new-cards checker), the
// envelopes window (BoosterV2 boosters, swipe colliders, red and purple card prefabs flipped by FlipCardsFromBooster,
// Continue), the older BoosterManager panel, the shop window (tabs, IAP products, golden candies for gems, video
// reward, power-up counters) and the older Shop panel, with the map buttons that open them.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AllCards = PlayerState.PlayerInventory.Card.AllCards;
using Method = BoosterV2.ObtantionMethod;
using Product = IAPManager.AvailableProducts;

public static partial class Scenes
{
    static GameObject WUi(string name, GameObject parent, params Type[] types)
    {
        var all = types.Prepend(typeof(RectTransform)).ToArray();
        return parent == null ? Go(name, (Transform)null, all) : Go(name, parent, all);
    }

    static Text WText(string name, GameObject parent, string text = "") => WUi(name, parent).Add<Text>(t => t.text = text);
    static Image WImage(string name, GameObject parent) => WUi(name, parent).Add<Image>();
    static GameObject WOff(GameObject g) { g.SetActive(false); return g; }
    static T WOff<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
    static GameObject WAt(GameObject g, float x, float y, float z = 0) { g.transform.localPosition = new Vector3(x, y, z); return g; }

    static Button WButton(string name, GameObject parent, params UnityAction[] onClick)
    {
        var b = WUi(name, parent, typeof(Image)).Add<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }

    // [SerializeField] private fields, as the inspector sets them.
    static T WSet<T>(T o, params (string field, object value)[] fields)
    {
        foreach (var (f, v) in fields)
            typeof(T).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(o, v);
        return o;
    }

    static WindowManager wWindows;

    static partial void BuildProgressMapWindows(GameObject canvas)
    {
        var deckTutorial = WUi("DeckTutorial", canvas).Add<DeckScreenTutorial>(t => t.tutorial = WOff(WUi("DeckTutorialHand", t.gameObject)));
        var envelopesTutorial = canvas.GetComponentInChildren<EnvelopesTutorial>(true);
        wWindows = Host.Objects.Select(g => g.GetComponent<WindowManager>()).First(w => w != null);
        var deck = BuildDeckWindow(canvas);
        var checker = BuildDefendersChecker(canvas);
        var envelopes = BuildEnvelopesWindow(canvas, deckTutorial, out var boosters);
        var packs = BuildBoosterManager(canvas);
        var shop = BuildShopWindow(canvas);
        BuildOldShop(canvas);

        var deckButton = WButton("Deck", canvas, () => wWindows.OpenWindow(deck.gameObject), checker.CheckNewCards, deckTutorial.OffTutorial);
        WImage("Circle", deckButton.gameObject);
        deckButton.gameObject.Add<ButtonNotification>(n => n.deckController = deck);

        var envelopesButton = WButton("Envelopes", canvas, () => wWindows.OpenWindow(envelopes), envelopesTutorial.OffTutorial);
        WImage("Circle", envelopesButton.gameObject);
        envelopesButton.gameObject.Add<ButtonNotificationQuest>(q =>
        {
            q.booster = boosters[0];
            q.booster2 = boosters[2];
            q.booster3 = boosters[3].GetComponent<RewardedVideoEnvelope>();
        });

        WButton("Packs", canvas, () => wWindows.OpenWindow(packs));
        WButton("Shop", canvas, () => wWindows.OpenWindow(shop.gameObject), () => shop.OpenShop("GoldenCandy"));
    }

    // The deck window: active when the scene loads, so that its Awake deals the saved deck into the slots and hides it.
    static DeckWindowController BuildDeckWindow(GameObject canvas)
    {
        var window = WUi("DeckWindow", canvas);
        var deck = window.AddComponent<DeckWindowController>();
        WButton("CloseDeck", window, () => wWindows.CloseWindow(window));

        var info = WOff(WUi("CardInfo", window)).Add<GeneralPreviewStats>(p =>
        {
            var g = p.gameObject;
            p.cardImage = WImage("Image", g);
            p.nameText = WText("Name", g);
            p.descriptionText = WText("Description", g);
            p.levelText = WText("Level", g);
            p.attackTypeText = WText("AttackType", g);
            p.damageText = WText("Damage", g);
            p.coolDownText = WText("CoolDown", g);
            p.rangeText = WText("Range", g);
            p.unspawnText = WText("Unspawn", g);
        });
        var infoBack = WButton("CardInfoBack", info.gameObject, () => info.gameObject.SetActive(false));
        var noCandies = WOff(WUi("NotEnoughCandies", window));
        WButton("CloseNotEnoughCandies", noCandies, () => noCandies.SetActive(false));
        var upgradeTutorial = WOff(WUi("FirstUpgradeTutorial", window));
        WButton("CloseUpgradeTutorial", upgradeTutorial, () => upgradeTutorial.SetActive(false));

        var row = WUi("DeckSlots", window);
        var slots = new List<CardDeckController>();
        var locks = new GameObject[6];
        for (int i = 1; i <= 5; i++)
        {
            var s = WAt(WUi("Slot" + i, row), (i - 3) * 2.2f, 2);
            var slot = s.AddComponent<CardDeckController>();
            s.Add<Button>(b => b.onClick.AddListener(slot.DeselectCard));
            slot.deckWindowController = deck;
            slot.cardBlankImage = WImage("Blank", s);
            slot.cardRealImage = WImage("Card", s);
            slot.cardLevelText = WText("Level", s);
            slot.cardLevelText2 = WText("LevelLabel", s, "Lvl");
            slot.cardNameText = WText("Name", s);
            slot.comfirmUnSelection = WOff(WButton("Remove", s, slot.UnSelection));
            slot.updateButton = WOff(WButton("Upgrade", s, slot.UpdateButton));
            slot.infoButton = WOff(WButton("Info", s));
            slot.arrowImage = WImage("Arrow", s);
            slot.arrow = slot.arrowImage.gameObject;
            slot.arrowNormalColor = Color.white;
            slot.arrowWithoutCandiesColor = Color.red;
            slot.particles = Go("Particles", s, typeof(ParticleSystem));
            slot.firstUpgradeTutorial = upgradeTutorial;
            if (i >= 4) locks[i] = WImage("Lock", s).gameObject;
            slots.Add(slot);
        }

        var cards = WUi("DeckCards", window, typeof(CardOrder));
        var selection = WOff(WUi("ReplacePanel", window));
        var selectionCards = WUi("ReplaceCards", selection);
        var selectionButtons = Enumerable.Range(1, 5).Select(i => WOff(WButton("Replace" + i, selectionCards))).ToArray();

        deck.cardsInDeck = slots;
        deck.cardUiModel = HeroCardModel();
        deck.informationPanel = info;
        deck.backInformationPanel = infoBack;
        deck.dontHaveEnoughCandies = noCandies;
        deck.comingSoonCards = new RectTransform[0];
        deck.cards = SplashHeroCards.Select(h => new DeckWindowController.CardSprite { type = h.card, sprite = SplashCardSprite(h.card) }).ToList();
        deck.blockCard4 = locks[4];
        deck.blockCard5 = locks[5];
        deck.emptyCardImage = SplashAsset<Sprite>("Textures/Cards/empty");
        deck.Deck = (RectTransform)row.transform;
        deck.slerpTime = 0.5f;
        deck.cardsToAdd = cards.transform;
        deck.parentCard = (RectTransform)cards.transform;
        deck.firstUpgradeTutorial = upgradeTutorial;
        deck.selectionPanel = selection;
        deck.selectionCards = selectionCards;
        deck.selectionButtons = selectionButtons;
        deck.cancelButton = WButton("CancelReplace", selection);
        return deck;
    }

    // The card model the deck window clones for each hero (named by the hero when cloned).
    static GameObject HeroCardModel() => Host.Prefab(() =>
    {
        var c = WUi("HeroCard", null, typeof(Image));
        var h = c.AddComponent<HeroCard>();
        h.scaleOnSelect = 1.1f;
        h.dontHaveCardColor = Color.gray;
        h.haveCardColor = Color.white;
        h.cardImage = WImage("Image", c);
        h.cardLevelText = WText("Level", c);
        h.cardLevelText2 = WText("LevelLabel", c, "Lvl");
        h.cardNameText = WText("Name", c);
        h.LevelNumberToUnlockText = WText("UnlockLabel", c, "Unlocks at level");
        h.LevelNumberToUnlockNumberText = WText("UnlockLevel", c);
        h.cardAtk = WText("Attack", c);
        h.cardUnspwanTime = WText("UnspawnTime", c);
        h.cardGlowImage = WOff(WImage("Glow", c).gameObject);
        h.progressBar = WUi("Progress", c);
        h.progressBar.Add<LvlUpGUI>(g => { g.Numbers = WText("Copies", h.progressBar); g.baseColor = Color.white; g.CanUpdateColor = Color.green; });
        WUi("Arrow", c).Add<LvlUpArrow>(a =>
        {
            a.arrowImage = WImage("ArrowIcon", a.gameObject);
            a.arrow = a.arrowImage.gameObject;
            a.arrowNormalColor = Color.white;
            a.arrowWithoutCandiesColor = Color.red;
        });
        h.cardUseButton = WOff(WButton("Use", c).gameObject);
        h.cardUpgradeButton = WOff(WButton("Upgrade", c));
        h.cardUpgradeButtonImage = h.cardUpgradeButton.GetComponent<Image>();
        h.cardUpgradeText = WText("Cost", h.cardUpgradeButton.gameObject);
        h.cardInformationButton = WOff(WButton("Info", c));
        h.particles = Go("Particles", c, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        return c;
    });

    // The new-cards panel: DefendersChecker keeps the cards of the scene's start and, when the deck is opened,
    // presents the heroes owned since then.
    static DefendersChecker BuildDefendersChecker(GameObject canvas)
    {
        var root = WUi("DefendersChecker", canvas);
        var panel = WOff(WUi("NewCardsPanel", root));
        WButton("CloseNewCards", panel, () => panel.SetActive(false));
        var arrows = WUi("Arrows", panel);
        var general = WUi("General", panel);
        var special = WUi("Special", panel);
        return WSet(root.AddComponent<DefendersChecker>(),
            ("defendersTitle", WText("Title", panel)), ("panelDefendersChecker", panel), ("panelArrows", arrows),
            ("rightButton", WButton("NextNewCard", arrows)), ("leftButton", WButton("PrevNewCard", arrows)),
            ("nameText", WText("Name", panel)), ("descriptionText", WText("Description", panel)), ("cardImage", WImage("Image", panel)),
            ("candiesToUpgrade", WText("UpgradeCost", panel)), ("attackTypeText", WText("AttackType", general)),
            ("rangeText", WText("Range", general)), ("unspawnText", WText("Unspawn", general)), ("damageText", WText("Damage", general)),
            ("attackCoolDown", WText("CoolDown", general)), ("specialPropertie", WText("Property", special)),
            ("generalProperties", general), ("specialProperties", special),
            ("theFortuneTellerSpecialAttackLK", "TheFortuneTellerSpecialAttack"), ("theRingmasterSpecialAttackLK", "TheRingmasterSpecialAttack"),
            ("theBearSpecialAttackLK", "TheBearSpecialAttack"), ("theLionSpecialAttackLK", "TheLionSpecialAttack"),
            ("theKangarooSpecialAttackLK", "TheKangarooSpecialAttack"), ("theBeardedLadySpecialAttackLK", "TheBeardedLadySpecialAttack"));
    }

    // A flippable booster card (FlipCardsFromBooster clones it into the window).
    static GameObject BoosterCard(string name) => Host.Prefab(() =>
    {
        var c = Go(name, (Transform)null, typeof(SpriteRenderer), typeof(Animator));
        c.GetComponent<SpriteRenderer>().sprite = SplashAsset<Sprite>("Textures/Cards/" + name);
        var flip = c.Add<FlipCard>(f =>
        {
            f.clip = new AnimationClip { name = "Spin", length = 0.5f };
            f.TextPrefab = WText("Amount", c).gameObject;
            f.cardNameText = WText("Name", c);
            f.lockedOnes = new List<AllCards> { AllCards.none, AllCards.gems };
            f.canvasScale = 1;
        });
        c.Add<Button>(b => b.onClick.AddListener(flip.Flip));
        return c;
    });

    // The envelopes window: four BoosterV2 envelopes; the chosen one moves to the centre, a swipe across it opens it,
    // FlipCardsFromBooster deals face-down cards on the positions and Continue puts the window back.
    static GameObject BuildEnvelopesWindow(GameObject canvas, DeckScreenTutorial deckTutorial, out List<BoosterV2> boosters)
    {
        var window = WOff(WUi("EnvelopesWindow", canvas));
        window.Add<OpenBoosterTutorialManager>(t => t.handAnimation = WOff(WUi("SwipeHand", window)));
        var backdrop = Go("Backdrop", window).Add<SpriteRenderer>(s => s.color = new Color(1, 1, 1, 0));
        var center = WAt(Go("Center", window), 0, 0, -1).transform;
        var swipe = WOff(Go("SwipeColliders", window));
        foreach (var (name, x) in new[] { ("SwipeLeft", -3f), ("SwipeRight", 3f) })
        {
            var s = WAt(Go(name, swipe), x, 0, -5);
            s.Add<BoxCollider2D>(c => c.size = new Vector2(2, 6));
            s.Add<SwipeCollider>(c => c.trail = WOff(Go("Trail", s)));
        }

        var positions = Go("CardPositions", window);
        var containers = Enumerable.Range(1, 4).Select(n =>
        {
            var p = Go("Positions" + n, positions);
            for (int i = 0; i < n; i++) WAt(Go("Position" + (i + 1), p), (i - (n - 1) / 2f) * 3, 0, -2);
            return p;
        }).ToList();
        var cont = WOff(WAt(Go("Continue", window), 0, -4, -6));
        cont.Add<BoxCollider2D>(c => c.size = new Vector2(3, 1));
        var flip = Go("Cards", window).Add<FlipCardsFromBooster>(f =>
        {
            f.selectMapType = ProgressMapManager.ProgresMapSelectorType.ProgressMap;
            f.positionsContainer = containers;
            f.swipeObject = swipe;
            f.continueButton = cont;
            f.redCard = BoosterCard("RedCard");
            f.purpleCard = BoosterCard("PurpleCard");
            f.camvasScale = 1;
        });
        cont.Add<ContinueButton>(c => { c.backGround = backdrop; c.normalColor = new Color(1, 1, 1, 0); c.screenTutorial = deckTutorial; c.flipCard = flip; });

        var message = WOff(WUi("EnvelopeMessage", window));
        var messageText = WText("Text", message);
        WButton("CloseEnvelopeMessage", message, () => message.SetActive(false));
        var close = WButton("CloseEnvelopes", window, () => wWindows.CloseWindow(window)).gameObject;
        var watch = WButton("WatchVideo", window).gameObject;

        var list = boosters = new List<BoosterV2>();
        foreach (var (name, method, x) in new[] { ("BoosterGems", Method.paid, -6f), ("BoosterLives", Method.time, -2f), ("BoosterTimer", Method.systemTime, 2f), ("BoosterReward", Method.reward, 6f) })
        {
            var b = WAt(WUi(name, window, typeof(Animator)), x, 0, -1);
            b.Add<BoxCollider>(c => c.size = new Vector3(2, 3, 1));
            var v = b.AddComponent<BoosterV2>();
            b.Add<Button>(bt => { bt.onClick.AddListener(v.PanelEnvelopeMessage); bt.interactable = method != Method.reward; });
            v.targetScale = 1.2f;
            v.delayToBeforeCards = 0.5f;
            v.center = center;
            v.clip = new AnimationClip { name = "Open", length = 1 };
            v.particles = Go("Particles", b, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            v.parentCollider = swipe;
            v.myMethod = method;
            v.backGround = backdrop;
            v.onSelectBoosterColor = new Color(0, 0, 0, 0.6f);
            v.backGUI = WImage("Back", b);
            v.booster = WImage("Envelope", b);
            v.boosterRay = WImage("Ray", b);
            v.boosterSprite = Go("EnvelopeSprite", b).Add<SpriteRenderer>(s => s.enabled = false);
            v.on = v.onText = Color.white;
            v.off = v.offText = Color.gray;
            v.text = WText("Label", b);
            v.lockedText = WText("Locked", b, "Unlocks in");
            v.hourTime = WText("Hours", b);
            v.unlockText = WOff(WText("Unlocked", b, "Free!"));
            v.lockedTextLockedColor = Color.gray;
            v.lockedTextUnlockedColor = Color.white;
            v.envelopePanel = message;
            v.envelopeText = messageText;
            v.envelopeMessageLocalizationKey = "envelopeMessage";
            v.flipCards = flip;
            list.Add(v);
        }
        foreach (var v in list)
            v.ToSetActiveFalse = list.Where(o => o != v).Select(o => o.gameObject).Append(close).Append(watch).ToList();
        flip.thingsToActive = list.Select(o => o.gameObject).Append(close).ToList();
        flip.booster = list[3];

        // The reward envelope: WatchVideo plays a rewarded ad; once earned, it opens the envelope (OpenBooster).
        var video = list[3].gameObject.Add<RewardedVideoEnvelope>(r => r.openBooster = watch.Add<OpenBooster>(o => o.booster = list[3]));
        watch.GetComponent<Button>().onClick.AddListener(video.WatchVideo);
        return window;
    }

    // The older booster panel: one booster slot per life; an open one spends a life and reveals five cards.
    static GameObject BuildBoosterManager(GameObject canvas)
    {
        var panel = WOff(WUi("Packs", canvas));
        var manager = panel.AddComponent<BoosterManager>();
        var slots = WUi("BoosterSlots", panel);
        var unlock = WOff(WUi("UnlockBooster", panel));
        var cards = WOff(WUi("BoosterCards", panel, typeof(Animator)));
        var shown = Enumerable.Range(1, 5).Select(i => WOff(WUi("Card" + i, cards, typeof(Image)))).ToArray();
        cards.Add<BoosterOpenedHelper>(h => h.card1 = shown[0]);
        manager.boosterPanel = slots;
        manager.unlockBoosterPanel = unlock;
        manager.cardsPanel = cards;
        manager.cards = SplashHeroCards.Select(h => SplashCardSprite(h.card)).ToArray();
        manager.boosterImage = SplashAsset<Sprite>("Textures/Cards/booster");
        manager.animatorPanel = cards.GetComponent<Animator>();
        manager.cardsToSet = shown;
        manager.cardsImageToSet = shown.Select(c => c.GetComponent<Image>()).ToArray();
        manager.boosterSlots = Enumerable.Range(1, 3).Select(i =>
        {
            var b = WUi("BoosterSlot" + i, slots, typeof(Button));
            return b.Add<Booster>(x => { x.boosterTypeImage = WImage("Type", b); x.boosterStatusImage = WImage("Status", b); x.boosterStatusText = WText("StatusText", b); });
        }).ToArray();
        manager.boosterStepButton = WButton("NextCard", cards, manager.CardReveleadFromBooster).gameObject;
        manager.boosterDoneButton = WOff(WButton("Done", cards, () => { cards.SetActive(false); slots.SetActive(true); }).gameObject);
        WButton("UnlockWithGem", unlock, () => manager.OpenBooster(2));
        WButton("CloseUnlock", unlock, () => unlock.SetActive(false));
        WButton("ClosePacks", panel, () => wWindows.CloseWindow(panel));
        return panel;
    }

    // An in-app product button (BuySomeThingButton) with its price tag.
    static GameObject WProduct(string name, GameObject row, Product product, string id, GameObject callback = null)
    {
        var b = WButton(name, row);
        var buy = b.gameObject.Add<BuySomeThingButton>(x => { x.objtToBuy = product; x.PurchaseItemID = id; x.objectCallBack = callback; x.priceTag = WText("Price", WUi("PriceTag", b.gameObject)); });
        if (name == "NoAds") buy.objectCallBack = b.gameObject;
        b.onClick.AddListener(buy.Buy);
        return b.gameObject;
    }

    // The shop window: active when the scene loads (its Start hides it); its intro then sets up the asked tab.
    static ShopWindowController BuildShopWindow(GameObject canvas)
    {
        var window = WUi("ShopWindow", canvas);
        var shop = window.AddComponent<ShopWindowController>();
        shop.background = WUi("Background", window).Add<SkeletonGraphic>(s => s.startingAnimation = "intro");
        shop.shopText = WText("ShopText", window, "Shop");
        foreach (var tab in new[] { "GoldenCandy", "Gems", "Lives" }) WButton("ShopTab" + tab, window, () => shop.SetupShop(tab));
        WButton("CloseShop", window, () => wWindows.CloseWindow(window));

        var notEnoughGems = WOff(WUi("NotEnoughGems", window));
        WButton("CloseNotEnoughGems", notEnoughGems, () => notEnoughGems.SetActive(false));
        var candies = WUi("CandyItems", window);
        shop.itemContainer = candies.transform;
        shop.candyFirstRow = WUi("CandyFirstRow", candies);
        shop.candySecondRow = WUi("CandySecondRow", candies);
        WProduct("Candies80", shop.candyFirstRow, Product.P_80_GOLDEN_CANDIES, "goldencandy80");
        WProduct("Candies400", shop.candyFirstRow, Product.P_400_GOLDEN_CANDIES, "goldencandy400");
        var forGems = WButton("BuyCandiesWithGems", shop.candyFirstRow);
        var buyCandies = forGems.gameObject.Add<BuyGoldenCandies>(x => { x.goldenCandies = 100; x.cost = 10; x.BuyCandiesMessage = notEnoughGems; });
        forGems.onClick.AddListener(buyCandies.BuyGoldenCandy);
        WText("Amount", forGems.gameObject, "100");
        WText("Cost", forGems.gameObject, "10");
        shop.mediumChest = WProduct("Candies800", shop.candySecondRow, Product.P_800_GOLDEN_CANDIES, "goldencandy800");
        shop.bigChest = WProduct("Candies1600", shop.candySecondRow, Product.P_1600_GOLDEN_CANDIES, "goldencandy1600");

        var gems = WOff(WUi("GemsItems", window));
        shop.gemsShopContainer = gems.transform;
        shop.gemsFirstRow = WUi("GemsFirstRow", gems);
        shop.gemsSecondRow = WUi("GemsSecondRow", gems);
        WProduct("Gems80", shop.gemsFirstRow, Product.P_80_GEMS, "gems80");
        WProduct("Gems500", shop.gemsFirstRow, Product.P_500_GEMS, "gems500");
        WProduct("NoAds", shop.gemsFirstRow, Product.P_REMOVEADS, "nomoreads");
        shop.mediumChestGems = WProduct("Gems1200", shop.gemsSecondRow, Product.P_1200_GEMS, "gems1200");
        shop.bigChestGems = WProduct("Gems2500", shop.gemsSecondRow, Product.P_2500_GEMS, "gems2500");
        shop.mediumChestPriceTag = shop.mediumChest.transform.Find("PriceTag").gameObject;
        shop.bigChestPriceTag = shop.bigChest.transform.Find("PriceTag").gameObject;
        shop.mediumChestGemsPriceTag = shop.mediumChestGems.transform.Find("PriceTag").gameObject;
        shop.bigChestGemsPriceTag = shop.bigChestGems.transform.Find("PriceTag").gameObject;

        // The video reward: one item of the open tab when the video ends.
        var video = WOff(WUi("ShopVideoPlayer", window, typeof(RawImage)));
        video.Add<MovieController>(m => { m.context = shop; m.OnPlaybackEnd = new UnityEvent(); m.OnPlaybackEnd.AddListener(() => video.SetActive(false)); });
        WButton("ShopVideo", window, () => video.SetActive(true));

        shop.ticketRingmaster = WOff(WUi("TicketRingmaster", window));
        shop.ticketRingmasterSkeleton = WUi("TicketSkeleton", shop.ticketRingmaster, typeof(SkeletonGraphic));
        var ticket = WButton("TicketButton", shop.ticketRingmaster, () => video.SetActive(true));
        shop.ticketRingmasterButton = ticket.gameObject;
        shop.ticketRingmasterButtonLabel = WText("Label", ticket.gameObject, "+1");
        shop.boosterRefillPrice = 1;

        var scroll = WOff(WUi("PowerUps", window)).Add<ScrollRect>();
        var content = WUi("Content", scroll.gameObject);
        scroll.content = (RectTransform)content.transform;
        scroll.horizontalScrollbar = WUi("Scrollbar", scroll.gameObject).Add<Scrollbar>();
        WUi("PowerUpRingmaster", content).Add<CardStackCounter>(p => { p.type = PowerUpType.Ringmaster; p.counter = WText("Counter", p.gameObject); });
        WUi("PowerUpLion", content).Add<PowerUpCardDisplay>(p => { p.type = PowerUpType.Lion; p.counter = WText("Counter", p.gameObject); });
        WUi("PowerUpFortuneTeller", content).Add<PowerUpCardDisplay>(p => { p.type = PowerUpType.FortuneTeller; p.counter = WText("Counter", p.gameObject); });
        shop.scrollRect = scroll;
        shop.shopItemPrefab = ShopItemModel();
        return shop;
    }

    static GameObject ShopItemModel() => Host.Prefab(() =>
    {
        var item = WUi("ShopItem", null, typeof(Image));
        item.Add<ShopItem>(s =>
        {
            s.background = item.GetComponent<Image>();
            s.flavorImage = WImage("Flavor", item);
            s.icon = WImage("Icon", item);
            s.amountLabel = WText("Amount", item);
            s.priceLabel = WText("Price", item);
        });
        return item;
    });

    // The older shop panel (Shop): its tabs fill the rows with ShopItem clones.
    static void BuildOldShop(GameObject canvas)
    {
        var panel = WOff(WUi("OldShop", canvas));
        var items = WUi("Items", panel);
        var scroll = WOff(WUi("OldPowerUps", panel)).Add<ScrollRect>(s => s.content = (RectTransform)WUi("Content", s.gameObject).transform);
        var first = WUi("FirstRow", items).Add<HorizontalLayoutGroup>();
        var video = WUi("VideoItem", first.gameObject, typeof(Button));
        video.tag = "VideoItem";
        var ticket = WOff(WUi("OldTicket", items));
        var shop = panel.Add<Shop>(s =>
        {
            s.itemContainer = items.transform;
            s.scrollRect = scroll;
            s.firstRow = first;
            s.secondRow = WUi("SecondRow", items).Add<HorizontalLayoutGroup>();
            s.videoItem = video;
            s.shopItemPrefab = ShopItemModel();
            s.ticketRingmaster = ticket;
            s.ticketRingmasterButton = WOff(WUi("OldTicketButton", ticket, typeof(Button)));
            s.ticketRingmasterPriceLabel = WText("Price", ticket);
        });
        WButton("OldShopGoldenCandy", panel, () => shop.SetupShop("GoldenCandy"));
        WButton("OldShopLives", panel, () => shop.SetupShop("Lives"));
        WButton("CloseOldShop", panel, () => panel.SetActive(false));
        WButton("OpenOldShop", canvas, () => panel.SetActive(true));
    }
}
