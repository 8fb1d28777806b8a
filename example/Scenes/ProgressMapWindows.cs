// The ProgressMap scene's windows as the editor had them, under the scene's UI canvas: the deck window (five deck
// slots, the hero card list from a card model prefab, card info, "not enough candies", new-cards checker), the
// envelopes window (BoosterV2 boosters, swipe colliders, red and purple card prefabs flipped by FlipCardsFromBooster,
// Continue), the older BoosterManager panel, the shop window (tabs, IAP products, golden candies for gems, video
// reward, power-up counters) and the older Shop panel, with the map buttons that open them.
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
    /// <summary>
    /// Shared by every click handler in these windows, which read it only when clicked, so it must
    /// be set before any button is pressed; BuildProgressMapWindows assigns it before building
    /// anything.
    /// </summary>
    static WindowManager wWindows;

    /// <summary>
    /// Builds each window before the map buttons, because the buttons capture the built windows and
    /// components (deck, checker, envelopes, boosters, packs, shop) in their listeners.
    /// </summary>
    static partial void BuildProgressMapWindows(GameObject canvas, WindowManager windowManager)
    {
        // The tutorial hand is a child of the DeckTutorial object and starts inactive; Add runs
        // the setter after adding the component, so t.gameObject is already that object.
        var deckTutorial = Ui("DeckTutorial", canvas).Add<DeckScreenTutorial>(t => t.tutorial = Off(Ui("DeckTutorialHand", t.gameObject)));
        // Passing true also finds an inactive EnvelopesTutorial, so one must already sit somewhere
        // under the canvas; its OffTutorial is bound to the Envelopes button below.
        var envelopesTutorial = canvas.GetComponentInChildren<EnvelopesTutorial>(true);
        wWindows = windowManager;
        var deck = BuildDeckWindow(canvas);
        var checker = BuildDefendersChecker(canvas);
        // The out list holds the four BoosterV2 envelopes in build order (gems, lives, timer,
        // reward), which the Envelopes button's notification indexes into.
        var envelopes = BuildEnvelopesWindow(canvas, deckTutorial, out var boosters);
        var packs = BuildBoosterManager(canvas);
        var shop = BuildShopWindow(canvas);
        BuildOldShop(canvas);

        // Button adds the listeners in array order: open the deck window, then check for cards
        // owned since the scene's start, then end the deck tutorial.
        var deckButton = Button("Deck", canvas, () => wWindows.OpenWindow(deck.gameObject), checker.CheckNewCards, deckTutorial.OffTutorial);
        Image("Circle", deckButton.gameObject);
        deckButton.gameObject.Add<ButtonNotification>(n => n.deckController = deck);

        var envelopesButton = Button("Envelopes", canvas, () => wWindows.OpenWindow(envelopes), envelopesTutorial.OffTutorial);
        Image("Circle", envelopesButton.gameObject);
        envelopesButton.gameObject.Add<ButtonNotificationQuest>(q =>
        {
            // Index 0 is BoosterGems, 2 is BoosterTimer and 3 is BoosterReward; BoosterLives at
            // index 1 is not given to the notification.
            q.booster = boosters[0];
            q.booster2 = boosters[2];
            // Relies on BuildEnvelopesWindow having already added RewardedVideoEnvelope to the
            // reward envelope; otherwise GetComponent returns null here.
            q.booster3 = boosters[3].GetComponent<RewardedVideoEnvelope>();
        });

        Button("Packs", canvas, () => wWindows.OpenWindow(packs));
        // Opening the shop also asks it for the GoldenCandy tab, one of the three tab names used
        // in BuildShopWindow.
        Button("Shop", canvas, () => wWindows.OpenWindow(shop.gameObject), () => shop.OpenShop("GoldenCandy"));
    }

    // The deck window: active when the scene loads, so that its Awake deals the saved deck into the slots and hides it.
    static DeckWindowController BuildDeckWindow(GameObject canvas)
    {
        var window = Ui("DeckWindow", canvas);
        var deck = window.AddComponent<DeckWindowController>();
        Button("CloseDeck", window, () => wWindows.CloseWindow(window));

        // Starts hidden; the slots' Info buttons and the deck controller show it. Each stat label
        // is a child of the panel, so hiding the panel hides them all.
        var info = Off(Ui("CardInfo", window)).Add<GeneralPreviewStats>(p =>
        {
            var g = p.gameObject;
            p.cardImage = Image("Image", g);
            p.nameText = Label("Name", g);
            p.descriptionText = Label("Description", g);
            p.levelText = Label("Level", g);
            p.attackTypeText = Label("AttackType", g);
            p.damageText = Label("Damage", g);
            p.coolDownText = Label("CoolDown", g);
            p.rangeText = Label("Range", g);
            p.unspawnText = Label("Unspawn", g);
        });
        // Only hides the info panel; the deck window itself stays open.
        var infoBack = Button("CardInfoBack", info.gameObject, () => info.gameObject.SetActive(false));
        var noCandies = Off(Ui("NotEnoughCandies", window));
        Button("CloseNotEnoughCandies", noCandies, () => noCandies.SetActive(false));
        var upgradeTutorial = Off(Ui("FirstUpgradeTutorial", window));
        Button("CloseUpgradeTutorial", upgradeTutorial, () => upgradeTutorial.SetActive(false));

        var row = Ui("DeckSlots", window);
        var slots = new List<CardDeckController>();
        // Indexed by slot number (1 to 5), so index 0 is unused and only 4 and 5 get a lock; slots
        // 1 to 3 have none.
        var locks = new GameObject[6];
        for (int i = 1; i <= 5; i++)
        {
            // Slots are spaced 2.2 apart, centred on slot 3: i = 1 gives x = -4.4, i = 3 gives 0
            // and i = 5 gives 4.4, all at y = 2.
            var s = At(Ui("Slot" + i, row), (i - 3) * 2.2f, 2);
            var slot = s.AddComponent<CardDeckController>();
            // Clicking the slot body deselects, while the Remove, Upgrade and Info buttons inside
            // it start hidden and are shown by the slot's own code.
            s.Add<Button>(b => b.onClick.AddListener(slot.DeselectCard));
            slot.deckWindowController = deck;
            slot.cardBlankImage = Image("Blank", s);
            slot.cardRealImage = Image("Card", s);
            slot.cardLevelText = Label("Level", s);
            slot.cardLevelText2 = Label("LevelLabel", s, "Lvl");
            slot.cardNameText = Label("Name", s);
            slot.comfirmUnSelection = Off(Button("Remove", s, slot.UnSelection));
            slot.updateButton = Off(Button("Upgrade", s, slot.UpdateButton));
            slot.infoButton = Off(Button("Info", s));
            slot.arrowImage = Image("Arrow", s);
            slot.arrow = slot.arrowImage.gameObject;
            slot.arrowNormalColor = Color.white;
            slot.arrowWithoutCandiesColor = Color.red;
            // Here the slot takes the particles' GameObject, whereas the hero card model takes the
            // ParticleSystem component itself.
            slot.particles = Go("Particles", s, typeof(ParticleSystem));
            slot.firstUpgradeTutorial = upgradeTutorial;
            // Only slots 4 and 5 get a Lock image, which the deck controller receives as
            // blockCard4 and blockCard5.
            if (i >= 4) locks[i] = Image("Lock", s).gameObject;
            slots.Add(slot);
        }

        var cards = Ui("DeckCards", window, typeof(CardOrder));
        var selection = Off(Ui("ReplacePanel", window));
        var selectionCards = Ui("ReplaceCards", selection);
        // Five hidden Replace1 to Replace5 buttons, one for each deck slot, under the hidden
        // ReplacePanel.
        var selectionButtons = Enumerable.Range(1, 5).Select(i => Off(Button("Replace" + i, selectionCards))).ToArray();

        deck.cardsInDeck = slots;
        deck.cardUiModel = HeroCardModel();
        deck.informationPanel = info;
        deck.backInformationPanel = infoBack;
        deck.dontHaveEnoughCandies = noCandies;
        deck.comingSoonCards = new RectTransform[0];
        // One CardSprite for each splash hero card, pairing the card type with its sprite.
        deck.cards = SplashHeroCards.Select(h => new DeckWindowController.CardSprite { type = h.card, sprite = SplashCardSprite(h.card) }).ToList();
        deck.blockCard4 = locks[4];
        deck.blockCard5 = locks[5];
        deck.emptyCardImage = Asset<Sprite>("Textures/Cards/empty");
        // Ui always adds a RectTransform before any other component, so these casts of transform
        // to RectTransform hold.
        deck.Deck = (RectTransform)row.transform;
        deck.slerpTime = 0.5f;
        deck.cardsToAdd = cards.transform;
        deck.parentCard = (RectTransform)cards.transform;
        deck.firstUpgradeTutorial = upgradeTutorial;
        deck.selectionPanel = selection;
        deck.selectionCards = selectionCards;
        deck.selectionButtons = selectionButtons;
        deck.cancelButton = Button("CancelReplace", selection);
        return deck;
    }

    // The card model the deck window clones for each hero (named by the hero when cloned).
    static GameObject HeroCardModel() => Host.Prefab(() =>
    {
        // With a null parent, Ui makes a root object that has a RectTransform and then an Image.
        var c = Ui("HeroCard", null, typeof(Image));
        var h = c.AddComponent<HeroCard>();
        h.scaleOnSelect = 1.1f;
        h.dontHaveCardColor = Color.gray;
        h.haveCardColor = Color.white;
        h.cardImage = Image("Image", c);
        h.cardLevelText = Label("Level", c);
        h.cardLevelText2 = Label("LevelLabel", c, "Lvl");
        h.cardNameText = Label("Name", c);
        h.LevelNumberToUnlockText = Label("UnlockLabel", c, "Unlocks at level");
        h.LevelNumberToUnlockNumberText = Label("UnlockLevel", c);
        h.cardAtk = Label("Attack", c);
        h.cardUnspwanTime = Label("UnspawnTime", c);
        // Off on the GameObject returns it, so the glow field holds the hidden object rather than
        // its Image.
        h.cardGlowImage = Off(Image("Glow", c).gameObject);
        h.progressBar = Ui("Progress", c);
        // The copies label is a child of the progress bar; the bar's colour goes from white to
        // green where LvlUpGUI allows an upgrade.
        h.progressBar.Add<LvlUpGUI>(g => { g.Numbers = Label("Copies", h.progressBar); g.baseColor = Color.white; g.CanUpdateColor = Color.green; });
        Ui("Arrow", c).Add<LvlUpArrow>(a =>
        {
            a.arrowImage = Image("ArrowIcon", a.gameObject);
            a.arrow = a.arrowImage.gameObject;
            a.arrowNormalColor = Color.white;
            a.arrowWithoutCandiesColor = Color.red;
        });
        // Use is stored as a GameObject, whereas Upgrade and Info are stored as Buttons; all three
        // start hidden.
        h.cardUseButton = Off(Button("Use", c).gameObject);
        h.cardUpgradeButton = Off(Button("Upgrade", c));
        // Button adds an Image before the Button, so this finds the upgrade button's own
        // background image.
        h.cardUpgradeButtonImage = h.cardUpgradeButton.GetComponent<Image>();
        h.cardUpgradeText = Label("Cost", h.cardUpgradeButton.gameObject);
        h.cardInformationButton = Off(Button("Info", c));
        h.particles = Go("Particles", c, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        return c;
    });

    // The new-cards panel: DefendersChecker keeps the cards of the scene's start and, when the deck is opened,
    // presents the heroes owned since then.
    static DefendersChecker BuildDefendersChecker(GameObject canvas)
    {
        var root = Ui("DefendersChecker", canvas);
        var panel = Off(Ui("NewCardsPanel", root));
        Button("CloseNewCards", panel, () => panel.SetActive(false));
        var arrows = Ui("Arrows", panel);
        var general = Ui("General", panel);
        var special = Ui("Special", panel);
        // SetPrivate writes each named non-public instance field by reflection, so every name must
        // match a DefendersChecker field exactly, or GetField returns null and SetValue throws.
        // The six fields ending in LK are given plain strings rather than scene objects. The
        // title, name, description, image and cost labels sit directly on the panel, while the
        // stat labels go under General and the property label under Special.
        return SetPrivate(root.AddComponent<DefendersChecker>(),
            ("defendersTitle", Label("Title", panel)), ("panelDefendersChecker", panel), ("panelArrows", arrows),
            ("rightButton", Button("NextNewCard", arrows)), ("leftButton", Button("PrevNewCard", arrows)),
            ("nameText", Label("Name", panel)), ("descriptionText", Label("Description", panel)), ("cardImage", Image("Image", panel)),
            ("candiesToUpgrade", Label("UpgradeCost", panel)), ("attackTypeText", Label("AttackType", general)),
            ("rangeText", Label("Range", general)), ("unspawnText", Label("Unspawn", general)), ("damageText", Label("Damage", general)),
            ("attackCoolDown", Label("CoolDown", general)), ("specialPropertie", Label("Property", special)),
            ("generalProperties", general), ("specialProperties", special),
            ("theFortuneTellerSpecialAttackLK", "TheFortuneTellerSpecialAttack"), ("theRingmasterSpecialAttackLK", "TheRingmasterSpecialAttack"),
            ("theBearSpecialAttackLK", "TheBearSpecialAttack"), ("theLionSpecialAttackLK", "TheLionSpecialAttack"),
            ("theKangarooSpecialAttackLK", "TheKangarooSpecialAttack"), ("theBeardedLadySpecialAttackLK", "TheBeardedLadySpecialAttack"));
    }

    // A flippable booster card (FlipCardsFromBooster clones it into the window).
    static GameObject BoosterCard(string name) => Host.Prefab(() =>
    {
        // The cast picks the Transform overload of Go, since a bare null would match both
        // overloads; with no parent this becomes a root object with a SpriteRenderer and an
        // Animator.
        var c = Go(name, (Transform)null, typeof(SpriteRenderer), typeof(Animator));
        // The sprite is loaded from Resources by the card's own name (RedCard or PurpleCard);
        // Asset returns null if no sprite is found at that path.
        c.GetComponent<SpriteRenderer>().sprite = Asset<Sprite>("Textures/Cards/" + name);
        var flip = c.Add<FlipCard>(f =>
        {
            f.clip = new AnimationClip { name = "Spin", length = 0.5f };
            f.TextPrefab = Label("Amount", c).gameObject;
            f.cardNameText = Label("Name", c);
            // Cards of type none and gems are listed as locked for the flip.
            f.lockedOnes = new List<AllCards> { AllCards.none, AllCards.gems };
            f.canvasScale = 1;
        });
        // A click on the card calls its Flip.
        c.Add<Button>(b => b.onClick.AddListener(flip.Flip));
        return c;
    });

    // The envelopes window: four BoosterV2 envelopes; the chosen one moves to the centre, a swipe across it opens it,
    // FlipCardsFromBooster deals face-down cards on the positions and Continue puts the window back.
    static GameObject BuildEnvelopesWindow(GameObject canvas, DeckScreenTutorial deckTutorial, out List<BoosterV2> boosters)
    {
        var window = Off(Ui("EnvelopesWindow", canvas));
        window.Add<OpenBoosterTutorialManager>(t => t.handAnimation = Off(Ui("SwipeHand", window)));
        // The backdrop starts fully transparent; a selected envelope sets it to
        // onSelectBoosterColor (black at 0.6 alpha), and ContinueButton takes it back to
        // normalColor.
        var backdrop = Go("Backdrop", window).Add<SpriteRenderer>(s => s.color = new Color(1, 1, 1, 0));
        // The centre where a chosen envelope is moved sits at z = -1, level with the envelopes.
        var center = At(Go("Center", window), 0, 0, -1).transform;
        var swipe = Off(Go("SwipeColliders", window));
        foreach (var (name, x) in new[] { ("SwipeLeft", -3f), ("SwipeRight", 3f) })
        {
            // Two hidden colliders at x = -3 and x = 3, each 2 by 6 and at z = -5, in front of the
            // envelopes; each has its own hidden trail.
            var s = At(Go(name, swipe), x, 0, -5);
            s.Add<BoxCollider2D>(c => c.size = new Vector2(2, 6));
            s.Add<SwipeCollider>(c => c.trail = Off(Go("Trail", s)));
        }

        var positions = Go("CardPositions", window);
        // Container n (list index n - 1) holds n positions spaced 3 apart and centred on 0. For
        // example n = 4 gives x = -4.5, -1.5, 1.5 and 4.5; n = 3 gives -3, 0 and 3; n = 1 gives 0.
        var containers = Enumerable.Range(1, 4).Select(n =>
        {
            var p = Go("Positions" + n, positions);
            for (int i = 0; i < n; i++) At(Go("Position" + (i + 1), p), (i - (n - 1) / 2f) * 3, 0, -2);
            return p;
        }).ToList();
        // Continue starts hidden at (0, -4, -6), in front of the cards; FlipCardsFromBooster
        // receives it as continueButton.
        var cont = Off(At(Go("Continue", window), 0, -4, -6));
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
        // Added after FlipCardsFromBooster, because ContinueButton needs that component as
        // flipCard.
        cont.Add<ContinueButton>(c => { c.backGround = backdrop; c.normalColor = new Color(1, 1, 1, 0); c.screenTutorial = deckTutorial; c.flipCard = flip; });

        var message = Off(Ui("EnvelopeMessage", window));
        var messageText = Label("Text", message);
        Button("CloseEnvelopeMessage", message, () => message.SetActive(false));
        // Close and WatchVideo are made before the envelopes, because every envelope's hide list
        // below includes both of them.
        var close = Button("CloseEnvelopes", window, () => wWindows.CloseWindow(window)).gameObject;
        var watch = Button("WatchVideo", window).gameObject;

        // The local list and the out parameter refer to the same list, so the caller gets every
        // envelope added in the loop.
        var list = boosters = new List<BoosterV2>();
        foreach (var (name, method, x) in new[] { ("BoosterGems", Method.paid, -6f), ("BoosterLives", Method.time, -2f), ("BoosterTimer", Method.systemTime, 2f), ("BoosterReward", Method.reward, 6f) })
        {
            // The envelopes are 4 apart, at x = -6, -2, 2 and 6, with z = -1.
            var b = At(Ui(name, window, typeof(Animator)), x, 0, -1);
            b.Add<BoxCollider>(c => c.size = new Vector3(2, 3, 1));
            var v = b.AddComponent<BoosterV2>();
            // Only the reward envelope's own button is not interactable; that envelope is opened
            // through WatchVideo instead.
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
            v.backGUI = Image("Back", b);
            v.booster = Image("Envelope", b);
            v.boosterRay = Image("Ray", b);
            v.boosterSprite = Go("EnvelopeSprite", b).Add<SpriteRenderer>(s => s.enabled = false);
            // A chained assignment: on and onText are both white, and off and offText are both
            // gray.
            v.on = v.onText = Color.white;
            v.off = v.offText = Color.gray;
            v.text = Label("Label", b);
            v.lockedText = Label("Locked", b, "Unlocks in");
            v.hourTime = Label("Hours", b);
            v.unlockText = Off(Label("Unlocked", b, "Free!"));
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
        // After the flip the four envelopes and Close are brought back, but WatchVideo is not.
        flip.thingsToActive = list.Select(o => o.gameObject).Append(close).ToList();
        // List index 3 is the reward envelope.
        flip.booster = list[3];

        // The reward envelope: WatchVideo plays a rewarded ad; once earned, it opens the envelope (OpenBooster).
        var video = list[3].gameObject.Add<RewardedVideoEnvelope>(r => r.openBooster = watch.Add<OpenBooster>(o => o.booster = list[3]));
        // This listener goes on WatchVideo's existing Button, which Button made with no listeners.
        watch.GetComponent<Button>().onClick.AddListener(video.WatchVideo);
        return window;
    }

    // The older booster panel: one booster slot per life; an open one spends a life and reveals five cards.
    static GameObject BuildBoosterManager(GameObject canvas)
    {
        var panel = Off(Ui("Packs", canvas));
        var manager = panel.AddComponent<BoosterManager>();
        var slots = Ui("BoosterSlots", panel);
        var unlock = Off(Ui("UnlockBooster", panel));
        var cards = Off(Ui("BoosterCards", panel, typeof(Animator)));
        // Five hidden card images under the hidden BoosterCards panel; the manager gets both the
        // objects and their Images, in the same order.
        var shown = Enumerable.Range(1, 5).Select(i => Off(Ui("Card" + i, cards, typeof(Image)))).ToArray();
        // The helper receives only the first shown card.
        cards.Add<BoosterOpenedHelper>(h => h.card1 = shown[0]);
        manager.boosterPanel = slots;
        manager.unlockBoosterPanel = unlock;
        manager.cardsPanel = cards;
        manager.cards = SplashHeroCards.Select(h => SplashCardSprite(h.card)).ToArray();
        manager.boosterImage = Asset<Sprite>("Textures/Cards/booster");
        manager.animatorPanel = cards.GetComponent<Animator>();
        manager.cardsToSet = shown;
        manager.cardsImageToSet = shown.Select(c => c.GetComponent<Image>()).ToArray();
        // Three booster slots; each is a Button object with its own type image, status image and
        // status text.
        manager.boosterSlots = Enumerable.Range(1, 3).Select(i =>
        {
            var b = Ui("BoosterSlot" + i, slots, typeof(Button));
            return b.Add<Booster>(x => { x.boosterTypeImage = Image("Type", b); x.boosterStatusImage = Image("Status", b); x.boosterStatusText = Label("StatusText", b); });
        }).ToArray();
        // NextCard reveals the next card, and the Done button starts hidden.
        manager.boosterStepButton = Button("NextCard", cards, manager.CardReveleadFromBooster).gameObject;
        // Done closes the card view and brings the slot view back, without going through the
        // window manager.
        manager.boosterDoneButton = Off(Button("Done", cards, () => { cards.SetActive(false); slots.SetActive(true); }).gameObject);
        Button("UnlockWithGem", unlock, () => manager.OpenBooster(2));
        Button("CloseUnlock", unlock, () => unlock.SetActive(false));
        Button("ClosePacks", panel, () => wWindows.CloseWindow(panel));
        return panel;
    }

    // An in-app product button (BuySomeThingButton) with its price tag.
    static GameObject WProduct(string name, GameObject row, Product product, string id)
    {
        var b = Button(name, row);
        // The price label is nested in a PriceTag child, which BuildShopWindow later finds by that
        // name.
        var buy = b.gameObject.Add<BuySomeThingButton>(x => { x.objtToBuy = product; x.PurchaseItemID = id; x.priceTag = Label("Price", Ui("PriceTag", b.gameObject)); });
        // Only the remove-ads product gets its own button object as objectCallBack.
        if (product == Product.P_REMOVEADS) buy.objectCallBack = b.gameObject;
        b.onClick.AddListener(buy.Buy);
        return b.gameObject;
    }

    // The shop window: active when the scene loads (its Start hides it); its intro then sets up the asked tab.
    static ShopWindowController BuildShopWindow(GameObject canvas)
    {
        var window = Ui("ShopWindow", canvas);
        var shop = window.AddComponent<ShopWindowController>();
        // Spine plays the intro animation when the background starts.
        shop.background = Ui("Background", window).Add<SkeletonGraphic>(s => s.startingAnimation = "intro");
        shop.shopText = Label("ShopText", window, "Shop");
        // C# gives each iteration of foreach its own tab variable, so the three tab buttons call
        // SetupShop with GoldenCandy, Gems and Lives.
        foreach (var tab in new[] { "GoldenCandy", "Gems", "Lives" }) Button("ShopTab" + tab, window, () => shop.SetupShop(tab));
        Button("CloseShop", window, () => wWindows.CloseWindow(window));

        var notEnoughGems = Off(Ui("NotEnoughGems", window));
        Button("CloseNotEnoughGems", notEnoughGems, () => notEnoughGems.SetActive(false));
        // The candy items stay active while the gems items start hidden, so the candy tab is the
        // one visible first.
        var candies = Ui("CandyItems", window);
        shop.itemContainer = candies.transform;
        shop.candyFirstRow = Ui("CandyFirstRow", candies);
        shop.candySecondRow = Ui("CandySecondRow", candies);
        WProduct("Candies80", shop.candyFirstRow, Product.P_80_GOLDEN_CANDIES, "goldencandy80");
        WProduct("Candies400", shop.candyFirstRow, Product.P_400_GOLDEN_CANDIES, "goldencandy400");
        var forGems = Button("BuyCandiesWithGems", shop.candyFirstRow);
        // This trades 10 gems for 100 golden candies and shows NotEnoughGems when that fails; the
        // two labels below repeat these numbers as fixed text, so they must be changed together.
        var buyCandies = forGems.gameObject.Add<BuyGoldenCandies>(x => { x.goldenCandies = 100; x.cost = 10; x.BuyCandiesMessage = notEnoughGems; });
        forGems.onClick.AddListener(buyCandies.BuyGoldenCandy);
        Label("Amount", forGems.gameObject, "100");
        Label("Cost", forGems.gameObject, "10");
        // WProduct returns the button's GameObject, which the shop keeps as its candy chests.
        shop.mediumChest = WProduct("Candies800", shop.candySecondRow, Product.P_800_GOLDEN_CANDIES, "goldencandy800");
        shop.bigChest = WProduct("Candies1600", shop.candySecondRow, Product.P_1600_GOLDEN_CANDIES, "goldencandy1600");

        var gems = Off(Ui("GemsItems", window));
        shop.gemsShopContainer = gems.transform;
        shop.gemsFirstRow = Ui("GemsFirstRow", gems);
        shop.gemsSecondRow = Ui("GemsSecondRow", gems);
        WProduct("Gems80", shop.gemsFirstRow, Product.P_80_GEMS, "gems80");
        WProduct("Gems500", shop.gemsFirstRow, Product.P_500_GEMS, "gems500");
        WProduct("NoAds", shop.gemsFirstRow, Product.P_REMOVEADS, "nomoreads");
        shop.mediumChestGems = WProduct("Gems1200", shop.gemsSecondRow, Product.P_1200_GEMS, "gems1200");
        shop.bigChestGems = WProduct("Gems2500", shop.gemsSecondRow, Product.P_2500_GEMS, "gems2500");
        // transform.Find looks only at direct children, so this depends on WProduct having named
        // the price holder PriceTag.
        shop.mediumChestPriceTag = shop.mediumChest.transform.Find("PriceTag").gameObject;
        shop.bigChestPriceTag = shop.bigChest.transform.Find("PriceTag").gameObject;
        shop.mediumChestGemsPriceTag = shop.mediumChestGems.transform.Find("PriceTag").gameObject;
        shop.bigChestGemsPriceTag = shop.bigChestGems.transform.Find("PriceTag").gameObject;

        // The video reward: one item of the open tab when the video ends.
        var video = Off(Ui("ShopVideoPlayer", window, typeof(RawImage)));
        // A fresh OnPlaybackEnd event hides the player when playback ends; the ShopVideo button
        // and the ticket button both show it again.
        video.Add<MovieController>(m => { m.context = shop; m.OnPlaybackEnd = new UnityEvent(); m.OnPlaybackEnd.AddListener(() => video.SetActive(false)); });
        Button("ShopVideo", window, () => video.SetActive(true));

        shop.ticketRingmaster = Off(Ui("TicketRingmaster", window));
        shop.ticketRingmasterSkeleton = Ui("TicketSkeleton", shop.ticketRingmaster, typeof(SkeletonGraphic));
        var ticket = Button("TicketButton", shop.ticketRingmaster, () => video.SetActive(true));
        shop.ticketRingmasterButton = ticket.gameObject;
        shop.ticketRingmasterButtonLabel = Label("Label", ticket.gameObject, "+1");
        // Boosters are refilled at a price of 1.
        shop.boosterRefillPrice = 1;

        // Hidden scroll list of power-up counters with a horizontal scrollbar; its Content is the
        // scroll content.
        var scroll = Off(Ui("PowerUps", window)).Add<ScrollRect>();
        var content = Ui("Content", scroll.gameObject);
        scroll.content = (RectTransform)content.transform;
        scroll.horizontalScrollbar = Ui("Scrollbar", scroll.gameObject).Add<Scrollbar>();
        // Ringmaster uses CardStackCounter, while Lion and FortuneTeller use PowerUpCardDisplay,
        // each with its own Counter label.
        Ui("PowerUpRingmaster", content).Add<CardStackCounter>(p => { p.type = PowerUpType.Ringmaster; p.counter = Label("Counter", p.gameObject); });
        Ui("PowerUpLion", content).Add<PowerUpCardDisplay>(p => { p.type = PowerUpType.Lion; p.counter = Label("Counter", p.gameObject); });
        Ui("PowerUpFortuneTeller", content).Add<PowerUpCardDisplay>(p => { p.type = PowerUpType.FortuneTeller; p.counter = Label("Counter", p.gameObject); });
        shop.scrollRect = scroll;
        shop.shopItemPrefab = ShopItemModel();
        return shop;
    }

    static GameObject ShopItemModel() => Host.Prefab(() =>
    {
        // The item's root Image doubles as its background.
        var item = Ui("ShopItem", null, typeof(Image));
        item.Add<ShopItem>(s =>
        {
            s.background = item.GetComponent<Image>();
            s.flavorImage = Image("Flavor", item);
            s.icon = Image("Icon", item);
            s.amountLabel = Label("Amount", item);
            s.priceLabel = Label("Price", item);
        });
        return item;
    });

    // The older shop panel (Shop): its tabs fill the rows with ShopItem clones.
    static void BuildOldShop(GameObject canvas)
    {
        var panel = Off(Ui("OldShop", canvas));
        var items = Ui("Items", panel);
        // The hidden scroll's content is its own Content child.
        var scroll = Off(Ui("OldPowerUps", panel)).Add<ScrollRect>(s => s.content = (RectTransform)Ui("Content", s.gameObject).transform);
        // Both rows use a HorizontalLayoutGroup, which lays out the ShopItem clones side by side.
        var first = Ui("FirstRow", items).Add<HorizontalLayoutGroup>();
        var video = Ui("VideoItem", first.gameObject, typeof(Button));
        // Unity throws when a tag isn't defined in the project's tags, so VideoItem must be
        // defined.
        video.tag = "VideoItem";
        var ticket = Off(Ui("OldTicket", items));
        var shop = panel.Add<Shop>(s =>
        {
            s.itemContainer = items.transform;
            s.scrollRect = scroll;
            s.firstRow = first;
            s.secondRow = Ui("SecondRow", items).Add<HorizontalLayoutGroup>();
            s.videoItem = video;
            s.shopItemPrefab = ShopItemModel();
            s.ticketRingmaster = ticket;
            // The ticket's button starts hidden inside the hidden ticket panel.
            s.ticketRingmasterButton = Off(Ui("OldTicketButton", ticket, typeof(Button)));
            s.ticketRingmasterPriceLabel = Label("Price", ticket);
        });
        Button("OldShopGoldenCandy", panel, () => shop.SetupShop("GoldenCandy"));
        Button("OldShopLives", panel, () => shop.SetupShop("Lives"));
        Button("CloseOldShop", panel, () => panel.SetActive(false));
        // The old shop is shown and hidden directly with SetActive, not through the window
        // manager.
        Button("OpenOldShop", canvas, () => panel.SetActive(true));
    }
}
