// The stage scene (BuyTowers) as the editor had it: the Stage (StageManager, GameController, EntityFactory, Wallet,
// SpawnDefender, its pools from StagePrefabs.cs), the camera, the Chronos clocks, and the HUD canvas (a Screen Space
// Camera canvas of 1920x1080 at scale 0.01, so one world unit is 100 of its pixels): hero stand, deck cards, counters,
// pause, fast forward, tutorials, alerts, upgrade menu, win/lose screen, first-stage video; the preloader and music.
using System;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // Keys of the stage's global clocks: Root (stage, waves, defenders, loot), Enemies (fast forward gives them 1.2).
    public static readonly string[] StageClockKeys = { "Root", "Enemies", "Defenders" };

    /// <summary>
    /// Pools are built on the Stage object before the pool manager is looked up among its children.
    /// By the rules for partial methods, a call to this does nothing if no part of Scenes gives it
    /// a body.
    /// </summary>
    static partial void BuildStagePools(GameObject scene);

    /// <summary>
    /// Registers the builder under the name "BuyTowers", the scene name that the ProgressMap
    /// preloaders target.
    /// </summary>
    static partial void RegisterBuyTowers() => Host.RegisterScene("BuyTowers", BuildBuyTowers);

    /// <summary>
    /// The size is in the object's local units. Under the canvas's 0.01 scale, a 130×130 slot
    /// collider spans 1.3×1.3 world units.
    /// </summary>
    static BoxCollider2D Collider(GameObject go, float w, float h) => go.Add<BoxCollider2D>(b => b.size = new Vector2(w, h));

    /// <summary>
    /// Adds the listeners in argument order, and invoking the event runs them in that order. With
    /// no arguments it returns an event that has no listeners.
    /// </summary>
    static UnityEvent Calls(params UnityAction[] calls)
    {
        var e = new UnityEvent();
        foreach (var c in calls) e.AddListener(c);
        return e;
    }

    /// <summary>
    /// Order matters here. Clocks come first so GameController can take the Root clock. The Stage
    /// comes before the HUD so wallet, spawner and controller exist to be handed out. Panels that
    /// close themselves are built before their controller, and they reach it through a captured
    /// variable that is filled afterwards.
    /// </summary>
    static void BuildBuyTowers()
    {
        var camera = Camera("Main Camera");
        // The MainCamera tag is what lets Camera.main find this camera.
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.Add<AudioListener>();

        // Made before the Stage: its Awake starts a wait for GameController.stageManager, so that it reads the stage's
        // level after StageManager.Start (placed after the Stage, it would read it before and throw).
        var fastTutorialGo = Go("FastForwardTutorial");
        var fastTutorial = fastTutorialGo.Add<FastForwardTutorial>();

        var clockContainer = Go("Clocks");
        // The array keeps the order of StageClockKeys, so clocks[0] is the Root clock handed to
        // GameController. All three entries are paused and resumed together by the pause
        // flip-flop.
        var clocks = StageClockKeys.Select(k => clockContainer.Add<GlobalClock>(c => c.key = k)).ToArray();

        // The stage: tagged Manager for GiveMoneyToWallet, which looks for the Wallet there.
        var stage = Go("Stage");
        stage.tag = "Manager";
        var wallet = stage.Add<Wallet>(w => w.maxMoney = 100);
        var stageManager = stage.Add<StageManager>();
        // With Chronos, this Timeline makes the Stage object's own time follow the Root global
        // clock, the same clock GameController receives.
        stage.Add<Timeline>(t => t.globalClockKey = "Root");
        var gameController = stage.Add<GameController>(g => g.clock = clocks[0]);
        var spawnDefender = stage.Add<SpawnDefender>();
        var entityFactory = stage.Add<EntityFactory>();
        // The background renderer has no sprite yet. StageManager gets it at the end through its
        // private "background" field.
        var background = Go("Background", stage).Add<SpriteRenderer>().gameObject;
        BuildStagePools(stage);
        // Passing true also searches inactive children, so a pool manager on a disabled child is
        // still found. If BuildStagePools adds none, the field is left null.
        entityFactory.poolManager = stage.GetComponentInChildren<PoolManager>(true);

        // This preloader leads back to the map; the win/lose screen receives it for its exits.
        var preloader = PreloaderTo("ProgressMap");
        Go("Music").Add<BGMController>(b => b.backgroundMusic = new List<AudioClip> { Asset<AudioClip>("Audio/Music/Stage") });

        var canvasGo = Go("Canvas");
        canvasGo.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        canvasGo.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        var canvas = canvasGo.Add<Canvas>();
        // One material asset is shared as the original tint mask by every hero slot and every deck
        // card.
        var tintMask = Asset<Material>("Materials/TintMask");

        // Top bar: candies in the wallet (candies fly to "Candies Counter"), the candy bar, waves, fast forward, pause.
        var candiesGo = Ui("Candies Counter", canvasGo, -800, 470, typeof(SkeletonGraphic));
        var candiesLabel = Ui("CandiesLabel", candiesGo);
        var candiesCounter = candiesGo.Add<CandiesCounterController>(c =>
        {
            c.wallet = wallet;
            c.labelContainer = candiesLabel;
            // The wallet label starts at "0" and is the only text in this counter's list.
            c.texts = new List<Text> { Label("Wallet", candiesLabel, "0") };
        });
        var hat = Go("Hat", canvasGo);
        candiesGo.Add<CandyCollector>(c => c.hatPosition = hat);

        var candyBar = Ui("CandyBar", canvasGo, -800, 390);
        candyBar.Add<CandyBar>(b =>
        {
            b.candiesCountGUI = Label("CandyBarCount", candyBar, "0", -120);
            // The bars are placed at x = -100 + i·20 for i from 1 to 10, so Bar1 sits at -80 and
            // Bar10 at 100, 20 apart. The list keeps that left-to-right order.
            b.candiesGameObj = Enumerable.Range(1, 10).Select(i => Ui("Bar" + i, candyBar, -100 + i * 20, 0, typeof(Image))).ToList();
        });

        var wavesGo = Ui("Waves Counter", canvasGo, -450, 470, typeof(SkeletonGraphic));
        var wavesLabel = Ui("WavesLabel", wavesGo);
        // The current and total wave labels sit 30 to either side of the label container and both
        // start at "1". They are handed over twice: once in texts and once by role.
        var currentWave = Label("Wave", wavesLabel, "1", -30);
        var totalWaves = Label("WavesTotal", wavesLabel, "1", 30);
        var wavesCounter = wavesGo.Add<WavesCounterController>(w =>
        {
            w.gameController = gameController;
            w.labelContainer = wavesLabel;
            w.texts = new List<Text> { currentWave, totalWaves };
            w.currentWaveLabel = currentWave;
            w.totalWavesLabel = totalWaves;
        });
        // The wave indicators get the Canvas component itself, not its GameObject.
        Ui("WavesIndicators", canvasGo).Add<WavesIndicatorsController>(w => { w.gameController = gameController; w.canvas = canvas; });

        var fastGo = Ui("FastForward", canvasGo, 700, 470, typeof(SkeletonGraphic));
        var fastImage = fastGo.Add<Image>();
        // The fast-forward button receives the object holding all three global clocks, not a
        // single clock.
        var fastForward = fastGo.Add<FastForwardBtnController>(f => f.clockContainer = clockContainer);
        fastGo.Add<Button>(b => b.onClick.AddListener(fastForward.OnClick));

        // Pause: the button's FlipFlopCommand pauses the clocks, the cards' colliders and shows the pause panel.
        var pauseGo = Ui("Pause", canvasGo, 850, 470, typeof(SkeletonGraphic));
        var pauseButton = pauseGo.Add<PauseBtnController>();
        var pauseFlipFlop = pauseGo.Add<FlipFlopCommand>();
        // A click runs PauseBtnController.OnClick first, then the flip-flop. The flip-flop's true
        // and false events are only filled further down, once both CardPause components exist.
        pauseGo.Add<Button>(b => { b.onClick.AddListener(pauseButton.OnClick); b.onClick.AddListener(pauseFlipFlop.Excecute); });
        var pausePanel = Ui("PausePanel", canvasGo, 0, 0, typeof(Image));
        var muteIcon = Ui("MuteIcon", pausePanel, 0, -100, typeof(Image));
        var unmuteIcon = Ui("UnmuteIcon", pausePanel, 0, -100, typeof(Image));
        // Both icons share one spot. Hiding the mute icon means the unmute icon shows first, until
        // MuteOnPlayScene swaps them.
        muteIcon.SetActive(false);
        var mute = pausePanel.Add<MuteOnPlayScene>(m => { m.MuteIcon = muteIcon; m.UnmuteIcon = unmuteIcon; });
        Button("Mute", pausePanel, 0, -100, mute.MuteUnmute);
        // The pause panel stays hidden until the flip-flop's true event turns it on.
        pausePanel.SetActive(false);

        // Hero stand: four slots of the heroes chosen on the map.
        var standGo = Ui("HeroesStand", canvasGo, -625, -460);
        var slots = new List<HeroSlot>();
        for (int i = 0; i < 4; i++)
        {
            // The slots sit at x = -225 + i·150, so -225, -75, 75 and 225 relative to the stand.
            // Their 130-wide colliders leave a 20-unit gap between neighbours.
            var slotGo = Ui("Slot" + (i + 1), standGo, -225 + i * 150, 0);
            Collider(slotGo, 130, 130);
            slotGo.Add<SimpleDrag>();
            var frame = Ui("Frame", slotGo, 0, 0, typeof(Image)).GetComponent<Image>();
            var portrait = Ui("Portrait", slotGo, 0, 0, typeof(Image)).GetComponent<Image>();
            var price = Label("Price", slotGo, "0", 0, -50);
            var shadow = price.gameObject.Add<Shadow>();
            var candyIcon = Ui("CandyIcon", slotGo, -40, -50, typeof(Image)).GetComponent<Image>();
            var tint = slotGo.Add<TintMaskMaterialController>(t => { t.originalTintMaskMaterial = tintMask; t.target = portrait; });
            var dragHero = slotGo.Add<DragHero>(d => d.spawner = spawnDefender);
            // The local function maps a hero name to its portrait path, for example "TheMime" to
            // Textures/Portraits/TheMime.
            Sprite Portrait(string hero) => Asset<Sprite>("Textures/Portraits/" + hero);
            // The slot list keeps the creation order Slot1 to Slot4 and is handed whole to
            // HeroesStand.
            slots.Add(slotGo.Add<HeroSlot>(s =>
            {
                s.slot = frame; s.priceLabel = price; s.priceShadow = shadow; s.CandyIcon = candyIcon; s.heroPortrait = portrait;
                s.slotNormal = Asset<Sprite>("Textures/HUD/slot"); s.slotHighlighted = Asset<Sprite>("Textures/HUD/slot-highlighted");
                s.standardTextColor = Color.white; s.stadardShadowColor = Color.black;
                s.notEnoughCandiesTextColor = Color.gray; s.notEnoughCandiesShadowColor = new Color(0.2f, 0.2f, 0.2f);
                s.beardedLadyPortrait = Portrait("TheBeardedLady"); s.elephantPortrait = Portrait("TheElephant");
                s.fireblowerPortrait = Portrait("TheFireblower"); s.jugglerPortrait = Portrait("TheJuggler");
                s.magicianPortrait = Portrait("TheMagician"); s.mimePortrait = Portrait("TheMime");
                s.monkeyPortrait = Portrait("TheMonkey"); s.oldStrongManPortrait = Portrait("TheOldStrongman");
                s.tintMaskController = tint; s.dragHero = dragHero;
            }));
        }
        var heroesStand = standGo.Add<HeroesStand>(h => { h.wallet = wallet; h.gameController = gameController; h.spawnDefender = spawnDefender; h.heroSlots = slots; });
        // This CardPause on the stand is paused and resumed by the pause flip-flop, next to the
        // deck's own CardPause.
        var standPause = standGo.Add<CardPause>();

        // The deck: five cards dealt from the player's deck. "CardNHome" holds the card's place (and its still image).
        var deckGo = Ui("Deck", canvasGo, 440, -440);
        var homes = new List<GameObject>();
        var cardColliders = new List<BoxCollider2D>();
        var deckImages = new List<SceneDeckConfigurer.ImageAndName>();
        for (int i = 0; i < 5; i++)
        {
            // The cards sit at x = -340 + i·170, so -340, -170, 0, 170 and 340. Each card and its
            // home share one x, so the home's transform is the card's initial position.
            float x = -340 + i * 170;
            var home = Ui("Card" + (i + 1) + "Home", deckGo, x, 0, typeof(Image));
            homes.Add(home);
            var cardGo = Ui("Card" + (i + 1), deckGo, x, 0);
            // The five colliders are collected so both tutorial alerts can receive them as
            // cardsCollider arrays.
            cardColliders.Add(Collider(cardGo, 150, 200));
            var cardImage = Ui("Card", cardGo, 0, 0, typeof(Image)).GetComponent<Image>();
            var shadow = Ui("Shadow", cardGo, 0, -10, typeof(Image));
            // The shadow starts fully transparent, with an alpha of 0.
            shadow.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            var cost = Label("Cost", cardGo, "0", -50, 80);
            var cost2 = Label("Cost2", cardGo, "0", -50, 80);
            var cardName = Label("Name", cardGo, "", 0, -80);
            var cardName2 = Label("Name2", cardGo, "", 0, -80);
            var raycast = Ui("Raycast", cardGo, 0, 0, typeof(Image)).GetComponent<Image>();
            var powerup = Ui("PowerUp", cardGo);
            var tint = cardGo.Add<TintMaskMaterialController>(t => { t.originalTintMaskMaterial = tintMask; t.target = cardImage; });
            var dragHero = cardGo.Add<DragHero>(d => d.spawner = spawnDefender);
            cardGo.Add<CardController>(c =>
            {
                c.tintMask = tint; c.initialPosition = home.transform; c.raycastImage = raycast; c.powerup = powerup;
                c.Cost_Text = cost; c.Cost_Text2 = cost2; c.shadow = shadow; c.simpleDrag = cardGo.GetComponent<SimpleDrag>();
                c.cardNameText = cardName; c.cardNameText2 = cardName2; c.dragHero = dragHero; c.canvas = canvas; c.wallet = wallet;
            });
            // Each entry links the still image on the home, the moving image on the card, and the
            // card's DragHero as cardName. The entries are kept in card order.
            deckImages.Add(new SceneDeckConfigurer.ImageAndName { stayImageComponent = home.GetComponent<Image>(), moveImageComponent = cardImage, cardName = dragHero });
        }
        deckGo.Add<SceneDeckConfigurer>(d => d.cardsComponents = deckImages);
        var deckPause = deckGo.Add<CardPause>();

        // The true event pauses every clock, both CardPause components and then shows the panel.
        // The false event undoes the same steps in the same order.
        pauseFlipFlop.trueEvent = Calls(() => Array.ForEach(clocks, c => c.paused = true), deckPause.Pause, standPause.Pause, () => pausePanel.SetActive(true));
        pauseFlipFlop.falseEvent = Calls(() => Array.ForEach(clocks, c => c.paused = false), deckPause.UnPause, standPause.UnPause, () => pausePanel.SetActive(false));

        // Tutorials and alerts that hold the clocks.
        var hand = Ui("TutorialHand", canvasGo, 0, 0, typeof(SkeletonGraphic)).Add<TutorialHandController>(t =>
        {
            // The hand's initial targets are the homes of the first three cards. The platforms
            // array is empty rather than null.
            t.initial = homes.Take(3).ToArray();
            t.clockContainer = clockContainer;
            t.spawnDefender = spawnDefender;
            t.stageManager = stageManager;
            t._platforms = new PlatformController[0];
        });
        // Set only now, because the hand controller is created after the fast-forward button.
        fastForward.handController = hand;

        // Declared null so the close button's lambda can capture the variable. The lambda reads it
        // only when clicked, after AlertController has been assigned below.
        AlertController timeAlert = null;
        var timeAlertGo = Ui("TimeAlert", canvasGo);
        var timeAlertPanel = Ui("AlertPanel", timeAlertGo, 0, 0, typeof(Image));
        Label("AlertText", timeAlertPanel, "AlertTimeTutorial");
        Button("AlertClose", timeAlertPanel, 0, -200, () => timeAlert.Deactivate());
        // The alert panel stays hidden until its controller shows it.
        timeAlertPanel.SetActive(false);
        // ToArray gives this alert its own array holding the same five colliders.
        timeAlert = timeAlertGo.Add<AlertController>(a => { a.panelAlert = timeAlertPanel; a.clockContainer = clockContainer; a.fastFowardBtn = fastForward; a.cardsCollider = cardColliders.ToArray(); });
        gameController.alertController = timeAlert;

        // Follows the same capture-then-assign pattern as the time alert, using the type name as
        // it stands.
        AlterDefenderController defenderAlert = null;
        var defenderAlertGo = Ui("DefenderAlert", canvasGo);
        var defenderAlertPanel = Ui("DefenderAlertPanel", defenderAlertGo, 0, 0, typeof(Image));
        Label("DefenderAlertText", defenderAlertPanel, "AlertDefenderTutorial");
        Button("DefenderAlertClose", defenderAlertPanel, 0, -200, () => defenderAlert.Deactivate());
        defenderAlertPanel.SetActive(false);
        defenderAlert = defenderAlertGo.Add<AlterDefenderController>(a => { a.panelAlert = defenderAlertPanel; a.clockContainer = clockContainer; a.fastFowardBtn = fastForward; a.cardsCollider = cardColliders.ToArray(); });
        // The defender alert is reached through SpawnDefender, whereas the time alert goes to
        // GameController.
        spawnDefender.alertDefenderController = defenderAlert;

        // The object was created before the Stage, for the Awake timing noted above. Only here
        // does it get a RectTransform and go under the canvas. With worldPositionStays false, it
        // keeps its local placement inside the canvas.
        fastTutorialGo.AddComponent<RectTransform>();
        fastTutorialGo.transform.SetParent(canvasGo.transform, false);
        var fastTutorialPanel = Ui("FastForwardTutorialPanel", fastTutorialGo, 0, 0, typeof(Image));
        Button("FastForwardTutorialClose", fastTutorialPanel, 0, -200, () => fastTutorial.OnDeactivated());
        fastTutorialPanel.SetActive(false);
        var comicTrip = Ui("ComicTrip", canvasGo, 0, 0, typeof(Image));
        // Both comic buttons only hide the comic. Next sits at (300, -400) and the general button
        // at the centre.
        var comicButton = Button("ComicTripNext", comicTrip, 300, -400, () => comicTrip.SetActive(false));
        var comicGeneralButton = Button("ComicTripClose", comicTrip, 0, 0, () => comicTrip.SetActive(false));
        comicTrip.SetActive(false);
        // The fields are filled after the panel, comic and fast-forward image exist, on the
        // component added at the start.
        Set(fastTutorial, f =>
        {
            f.fastFowardContainer = fastTutorialPanel; f.gameController = gameController; f.fastFowardBtn = fastForward;
            f.fastForwardImage = fastImage; f.startColor = Color.white; f.endColor = new Color(1, 0.9f, 0.2f); f.comicTrip = comicTrip;
            f.comicTripGeneralButton = comicGeneralButton; f.comicTripButton = comicButton; f.clockContainer = clockContainer;
        });

        // Upgrade menu over a tapped defender (OpenUpgradeUI finds it by tag); parked far away when closed.
        var upgradeGo = Ui("UpgradeMenu", canvasGo);
        // The tag is the string the upgrade menu is found by.
        upgradeGo.tag = "UpgradeUI";
        // This sets the world position, not the canvas-local one, so 10000 units puts the closed
        // menu far outside the camera's view.
        upgradeGo.transform.position = new Vector3(10000, 10000, 0);
        var upgradeMenu = upgradeGo.Add<UpgradeAnimationController>();
        var upgrade = Ui("Upgrade", upgradeGo, 0, 120).Add<UpgradeDefender>();
        // A click runs the upgrade first, then closes the menu.
        upgrade.gameObject.Add<Button>(b => { b.onClick.AddListener(upgrade.Excecute); b.onClick.AddListener(upgradeMenu.CloseMenuUpgrade); });
        var closeUpgrade = Ui("CloseUpgrade", upgradeGo, 0, -120).Add<CloseUpgradeUI>();
        closeUpgrade.gameObject.Add<Button>(b => b.onClick.AddListener(closeUpgrade.Excecute));

        // Win/lose screen with its buttons to the map and to replay (the active pair answers to "ToMap"/"Replay").
        var winLoseGo = Ui("WinLose", canvasGo);
        // Starts null so the four buttons' lambdas can capture it; they read it only when clicked,
        // after the controller is added.
        WinLoseScreenController winLose = null;
        var winLoseSkeleton = Ui("WinLoseSkeleton", winLoseGo, 0, 0, typeof(SkeletonGraphic));
        winLoseSkeleton.SetActive(false);
        var winButtons = Ui("WinButtons", winLoseGo, 0, -300);
        Button("ToMap", winButtons, -150, 0, () => winLose.WinCloseAndGoToProgressMap());
        Button("Replay", winButtons, 150, 0, () => winLose.WinCloseAndReloadLevel());
        // Both button pairs share the names ToMap and Replay and the same offsets. They differ
        // only in whether they call the Win or the Lose methods.
        var loseButtons = Ui("LoseButtons", winLoseGo, 0, -300);
        Button("ToMap", loseButtons, -150, 0, () => winLose.LoseCloseAndGoToProgressMap());
        Button("Replay", loseButtons, 150, 0, () => winLose.LoseCloseAndReloadLevel());
        winLose = winLoseGo.Add<WinLoseScreenController>(w =>
        {
            w.gameController = gameController; w.preloader = preloader;
            w.shadow = Ui("Shadow", winLoseGo, 0, 0, typeof(Image)); w.winButtons = winButtons; w.loseButtons = loseButtons;
            w.skeletonGraphic = winLoseSkeleton.GetComponent<SkeletonGraphic>();
            w.confetiParticlesLeft = Off(Ui("ConfettiLeft", winLoseGo, -700, 300, typeof(ParticleSystem)));
            w.confetiParticlesRight = Off(Ui("ConfettiRight", winLoseGo, 700, 300, typeof(ParticleSystem)));
            w.serpentinaLeft = Ui("SerpentinaLeft", winLoseGo, -800, 400); w.serpentinaLeftPosition = Ui("SerpentinaLeftPosition", winLoseGo, -700, 300);
            w.serpentinaRight = Ui("SerpentinaRight", winLoseGo, 800, 400); w.serpentinaRightPosition = Ui("SerpentinaRightPosition", winLoseGo, 700, 300);
            w.animator = Ui("Stars", winLoseGo, 0, 150).Add<Animator>();
            w.textController = Label("WinLoseText", winLoseGo, "", 0, 250).gameObject;
            w.winSound = Asset<AudioClip>("Audio/Sfx/Win"); w.loseSound = Asset<AudioClip>("Audio/Sfx/Lose");
            // Winning and losing both hide the same three HUD pieces that HUDIntro shows.
            w.OnWinEvent = Calls(candiesCounter.Hide, wavesCounter.Hide, fastForward.Hide);
            w.OnLoseEvent = Calls(candiesCounter.Hide, wavesCounter.Hide, fastForward.Hide);
        });

        // The counters and the fast-forward button come in shortly after the stage opens.
        var hudIntro = Go("HUDIntro").Add<UnityEventCommand>(c => c.unityEvent = Calls(candiesCounter.Show, wavesCounter.Show, fastForward.Show));
        // With min and max both 0.5, the dispatcher has one fixed timing. Its single command pair,
        // at 0, runs the show event.
        hudIntro.gameObject.Add<TimeBasedDispatcher>(d => { d.minTime = d.maxTime = 0.5f; d.commands.Add(new FloatCommandPair(0, hudIntro)); });

        // The first stage's intro video: it pauses the stage while it plays.
        var videoGo = Ui("FirstStageVideo", canvasGo, 0, 0, typeof(RawImage), typeof(AudioSource));
        videoGo.Add<PlayVideoOnFirstStage>(v =>
        {
            // The video receives the same PauseBtnController and FlipFlopCommand that the Pause
            // button calls, so it pauses the stage through the same path.
            v.pauseBtn = pauseButton; v.pause = pauseFlipFlop; v.rawImage = videoGo.GetComponent<RawImage>(); v.color = new Color(1, 1, 1, 0);
            // When playback ends, the whole video object is deactivated.
            v.OnPlaybackEnd = Calls(() => videoGo.SetActive(false));
        });

        var cursor = Ui("Cursor", canvasGo, 0, 0, typeof(Image)).GetComponent<Image>();
        var cursor2 = Ui("Cursor2", canvasGo, 0, 0, typeof(Image)).GetComponent<Image>();
        // GameController gets the canvas GameObject, while WavesIndicators got the Canvas
        // component.
        gameController.canvas = canvasGo;
        gameController.cursor = cursor;
        gameController.cursor2 = cursor2;

        // These StageManager lists are set to empty rather than left null.
        stageManager.paths = new List<GameObject>();
        stageManager.platforms = new List<GameObject>();
        stageManager.interactiveObjects = new List<GameObject>();
        stageManager.babies = new List<GameObject>();
        stageManager.pathsWps = new List<Vector3[]>();
        stageManager.pathsWps2 = new List<Vector3>();
        stageManager.defendersAvailables = new List<DefenderInfos.DefendersInfo>();
        stageManager.heroeStand = heroesStand;
        stageManager.wallet = wallet;
        // The field is named by a string, so it has to match StageManager's private field name
        // exactly.
        SetPrivate(stageManager, ("background", background));
    }
}
