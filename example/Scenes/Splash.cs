// The start scenes as the editor had them. SplashScreen: the global manager (kept across scenes) with the game's
// singletons, the PosRecorder and the quit menu (kept too), the camera, the splash character, the loading text, the Play button and the Preloader that loads the
// Preloader scene and then the map. Preloader: the loading screen with a character and its phrase.
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Card = PlayerState.PlayerInventory.Card;

public static partial class Scenes
{
    const string SplashSkeletonPath = "Spine/Splash/splash_SkeletonData";
    const string PlayButtonSkeleton = "Spine/Splash/playButton_SkeletonData";

    // Every hero card with the stage that unlocks it (the five starting cards unlock with the first stage).
    static readonly (Card.AllCards card, int stage)[] SplashHeroCards =
    {
        (Card.AllCards.TheElephant, 0), (Card.AllCards.TheFireblower, 0), (Card.AllCards.TheJuggler, 0),
        (Card.AllCards.TheMagician, 0), (Card.AllCards.TheMime, 0), (Card.AllCards.TheBeardedLady, 1),
        (Card.AllCards.TheMonkey, 2), (Card.AllCards.TheOldStrongman, 2), (Card.AllCards.TheRingmaster, 3),
        (Card.AllCards.TheFortuneTeller, 3), (Card.AllCards.TheLion, 4), (Card.AllCards.TheKangaroo, 4),
        (Card.AllCards.TheBear, 5), (Card.AllCards.TheContortionist, 5),
    };
    /// <summary>
    /// Picks the stage-0 entries in table order: TheElephant, TheFireblower, TheJuggler,
    /// TheMagician and TheMime. It feeds both the player's initial deck and the configurer's
    /// default deck.
    /// </summary>
    static readonly Card.AllCards[] SplashStartingCards = SplashHeroCards.Where(h => h.stage == 0).Select(h => h.card).ToArray();

    // Seconds a placed hero stays on its platform, by card level (1..12).
    static readonly int[] SplashHeroLifetimes = { 30, 32, 34, 36, 38, 40, 42, 44, 46, 48, 50, 52 };

    /// <summary>
    /// The path is the enum name appended, so TheLion gives "Textures/Cards/TheLion". The inventory
    /// and the decks both get their card images through this one lookup.
    /// </summary>
    static Sprite SplashCardSprite(Card.AllCards card) => Asset<Sprite>("Textures/Cards/" + card);

    static partial void RegisterSplash()
    {
        // Maps each scene name to its builder. Of the two builders, only the splash one creates
        // the global manager and its singletons.
        Host.RegisterScene("SplashScreen", BuildSplashScreen);
        Host.RegisterScene("Preloader", BuildPreloader);
    }

    static void BuildGlobalManager()
    {
        var gm = Go("GlobalManager");
        gm.tag = "GlobalManager";
        gm.Add<Backend>();
        gm.Add<PlayFabLogin>(p => { p.allowPlayFabLoggin = true; p.playfabID = ""; });
        gm.Add<BackendChecker>(b => { b._playFabAllCards = new(); b._playerPrefAllCards = new(); });
        gm.Add<GlobalInfos>();
        // The inventory holds the fourteen heroes in table order, each marked playable with its
        // unlock stage. A gems card is appended last, with neither of those set.
        gm.Add<PlayerState>(p =>
        {
            p.initialDeck = SplashStartingCards.ToList();
            p.inventory = new PlayerState.PlayerInventory
            {
                allCards = SplashHeroCards.Select(h => new Card(0, h.card) { image = SplashCardSprite(h.card), playableCard = true, unlockedInLevel = h.stage })
                    .Append(new Card(0, Card.AllCards.gems) { image = Asset<Sprite>("Textures/Cards/gems") }).ToList()
            };
        });
        gm.Add<InitInfoContainer>();
        // Every deck entry gets the level-1 lifetime, SplashHeroLifetimes[0] = 30 seconds,
        // whatever its card.
        ParserDeck Deck(Card.AllCards card) => new ParserDeck { type = card, name = card.ToString(), card = SplashCardSprite(card), durationInSeconds = SplashHeroLifetimes[0] };
        gm.Add<DeckConfigurer>(d =>
        {
            // cardList holds all fourteen heroes and defaultDeck holds the five stage-0 ones, both
            // built through the same Deck helper.
            d.cardList = SplashHeroCards.Select(h => Deck(h.card)).ToList();
            d.defaultDeck = SplashStartingCards.Select(Deck).ToList();
        });
        gm.Add<LvlNameManager>();
        // One upgrade entry per hero, with localization keys built from the enum name: TheLion
        // gives "TheLion", "TheLionDescription" and "TheLionAttack". Every entry is handed the
        // same lifetime table, where level n lasts 30 + 2(n − 1) seconds, so level 12 lasts 52.
        gm.Add<CardLevelController>(c => c.cardsUpgrades = SplashHeroCards.Select(h => new CardLevelController.CardsUpgrades
        {
            cardType = h.card,
            cardNameLocalizationKey = h.card.ToString(),
            cardDescriptionLocalizationKey = h.card + "Description",
            attackTypeLocalizationKey = h.card + "Attack",
            unspawnUpgrade = SplashHeroLifetimes,
        }).ToArray());
        gm.Add<DefenderOnPlatform>(d => d._defenders = new List<DefenderController>());
        gm.Add<PlayVideoManager>();
        gm.Add<AdmobInterstitial>();
        gm.Add<GoogleAdMobController>(g =>
        {
            // Each of the seven ad events starts as an empty UnityEvent instead of null, so
            // listeners can be added and the event invoked straight away.
            g.OnAdLoadedEvent = new UnityEvent(); g.OnAdFailedToLoadEvent = new UnityEvent(); g.OnAdOpeningEvent = new UnityEvent();
            g.OnAdFailedToShowEvent = new UnityEvent(); g.OnUserEarnedRewardEvent = new UnityEvent();
            g.OnAdClosedEvent = new UnityEvent(); g.OnAdLeavingApplicationEvent = new UnityEvent();
        });
        gm.Add<IAPManager>();
        gm.Add<MapSelection>(m => m.maps = ProgressMapViews());
        // The music AudioSource sits on the manager itself and is handed to SoundManager, along
        // with the progress-map and Halloween clips.
        var music = gm.Add<AudioSource>();
        gm.Add<SoundManager>(s =>
        {
            s.audioSource = music;
            s.progressMapClip = Asset<AudioClip>("Audio/Music/ProgressMap");
            s.halloweeenClip = Asset<AudioClip>("Audio/Music/HalloweenMap");
        });
        gm.Add<GameSettings>();
        gm.Add<BackendGameAnalytics>();
    }

    static void BuildSplashScreen()
    {
        BuildGlobalManager();
        // The "MainCamera" tag is what Unity's Camera.main looks up.
        Camera("Main Camera").gameObject.tag = "MainCamera";

        // Kept across scenes from here (DontDestroyOnLoad at Start): the map camera's x between visits, and the quit
        // menu on the back key.
        Go("PosRecorder").Add<PosRecorder>();
        var quitCanvas = Go("QuitCanvas", (Transform)null, typeof(RectTransform), typeof(Canvas));
        // The quit menu is created inside the initializer and stored on QuitButtonManager. Its two
        // buttons are then wired to that same manager's Quit and Back.
        var quit = quitCanvas.Add<QuitButtonManager>(q => q.quitMenu = PmPanel("QuitMenu", quitCanvas, false));
        Button("QuitYes", quit.quitMenu, quit.Quit);
        Button("QuitNo", quit.quitMenu, quit.Back);

        // Its nextSceneName is read later by the flip-flop and handed to LaunchPreloader.
        var preloader = PreloaderTo("ProgressMap");
        Go("Music").Add<BGMController>(b => b.backgroundMusic = new List<AudioClip> { Asset<AudioClip>("Audio/Music/Splash") });

        var canvas = Go("Canvas", (Transform)null, typeof(Canvas));
        var loadingPanel = Go("LoadingPanel", canvas);
        var loadingText = Go("LoadingText", loadingPanel).Add<Text>(t => t.text = "Loading...");
        // Starts inactive; the panel and its text are handed to SplashController further down.
        loadingPanel.SetActive(false);

        // Shown once loading is done, hidden by Play: the second dispatch (hide) launches the preloader.
        var environment = Go("UIEnvironment", canvas);
        var flipFlop = environment.Add<FlipFlopCommand>(f =>
        {
            // trueEvent is left without listeners, so only the hide side of the flip-flop does
            // anything.
            f.trueEvent = new UnityEvent();
            f.falseEvent = new UnityEvent();
            // The lambda reads preloader.nextSceneName when the event fires, not when the listener
            // is added.
            f.falseEvent.AddListener(() => preloader.LaunchPreloader(preloader.nextSceneName));
        });
        environment.Add<ExternalDispatcher>(d => d.commands.Add(new FloatCommandPair(1f, flipFlop)));
        var uiEnvironment = environment.Add<UIEnvironment>();

        var play = Go("Play", canvas);
        play.Add<SkeletonGraphic>(s => s.skeletonDataAsset = Asset<SkeletonDataAsset>(PlayButtonSkeleton));
        // PlayBtnController gets the preloader now, but its splashController only once the Splash
        // object exists. The two controllers end up linked both ways.
        var playButton = play.Add<PlayBtnController>(p => p.preloader = preloader);
        play.Add<Button>(b => b.onClick.AddListener(playButton.OnClick));
        play.SetActive(false);

        var splash = Go("Splash");
        splash.Add<SkeletonAnimation>(s => s.skeletonDataAsset = Asset<SkeletonDataAsset>(SplashSkeletonPath));
        playButton.splashController = splash.Add<SplashController>(s =>
        {
            s.loadingPanel = loadingPanel;
            s.loadingText = loadingText;
            // These are the loading text's colour bounds: opaque white and white at 30% alpha.
            s.maxLoadingColor = Color.white;
            s.minLoadingColor = new Color(1, 1, 1, 0.3f);
            s.playBtnController = playButton;
            s.uiEnvironment = uiEnvironment;
        });
    }

    static void BuildPreloader()
    {
        // The Preloader scene builds only its own canvas, camera and screen; no global manager is
        // created here.
        var canvas = Go("PreloaderCanvas", (Transform)null, typeof(Canvas));
        var background = Go("Background", canvas).Add<Image>(i => i.color = Color.black);
        var character = Go("Character", canvas).Add<SkeletonGraphic>();
        // The character starts inactive and the phrase fully transparent (alpha 0). All of them,
        // with this scene's own camera, are handed to PreloaderScreen.
        character.gameObject.SetActive(false);
        var textBackground = Go("TextBackground", canvas).Add<Image>(i => i.color = Color.white);
        var text = Go("Phrase", textBackground.gameObject).Add<Text>(t => t.color = new Color(0, 0, 0, 0));
        var camera = Camera("PreloaderCamera");
        Go("PreloaderScreen", canvas).Add<PreloaderScreen>(p =>
        {
            p.background = background;
            p.skeletonGraphic = character;
            p.textBackground = textBackground;
            p.text = text;
            p.cameraLoader = camera;
        });
    }
}
