// The ProgressMap scene as the editor had it: the camera that drags over the map, the map built by ProgressMapManager
// from the data (platforms from the Prefabs/StagePlatform prefab, world blockers), and the UI canvas "Canvas": map
// tabs (normal/Halloween), stars, lives/golden candy/gems counters, QuickPlay, the preview panel and heroes selector
// windows, settings, options, tutorials, thanks panel, the first-play comic and video, the preloaders to BuyTowers.
// The deck, card upgrade, boosters and shop windows come from ProgressMapWindows.cs (BuildProgressMapWindows).
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using MapType = ProgressMapManager.ProgresMapSelectorType;

public static partial class Scenes
{
    static partial void BuildProgressMapWindows(GameObject canvas, WindowManager windowManager);

    static partial void RegisterProgressMap()
    {
        Host.RegisterScene("ProgressMap", BuildProgressMap);
        Host.RegisterPrefab("Prefabs/StagePlatform", BuildStagePlatform);
    }

    // MapSelection.maps (the camera's x limits and start on each map), for the MapSelection of the global manager.
    public static List<MapSelection.MapView> ProgressMapViews() => new List<MapSelection.MapView>
    {
        new MapSelection.MapView { map = MapType.ProgressMap, limitsX = new Vector2(-13, 13), startX = 0 },
        new MapSelection.MapView { map = MapType.HalloweenMap, limitsX = new Vector2(-10, 10), startX = 0 },
    };

    static GameObject PmPanel(string name, GameObject parent, bool active = true)
    {
        var panel = Ui(name, parent, typeof(Image));
        panel.SetActive(active);
        return panel;
    }

    // One stage of the map: its platform sprite, number (text and shadow), three stars, a collider to tap it and the
    // tap gesture that sets the stage in GlobalInfos and opens the preview panel (ProgressMapManager sets the target).
    static GameObject BuildStagePlatform()
    {
        var platform = Go("StagePlatform");
        platform.Add<SpriteRenderer>(s => { s.sprite = Asset<Sprite>("Textures/ProgressMap/platform-unlock"); s.sortingOrder = 110; });
        platform.Add<CircleCollider2D>(c => c.radius = 0.8f);
        var index = Go("Index", platform);
        index.transform.localPosition = new Vector3(0, 0, -0.1f);
        Go("Shadow", index).Add<TextMesh>();
        Go("Text", index).Add<TextMesh>();
        var progress = Go("Progress", platform);
        for (int i = 1; i <= 3; i++)
            Go("Star " + i, progress).Add<SpriteRenderer>(s => s.sprite = Asset<Sprite>("Textures/ProgressMap/star" + i + "-gold")).transform.localPosition = new Vector3(i * 0.4f - 0.8f, 0.6f, 0);
        var setStage = platform.Add<SetStageInfoCommand>();
        var openWindow = platform.Add<OpenWindowCommand>();
        platform.Add<TapGesture>(t =>
        {
            t.tapsNeeded = 1;
            t.maxDelayBetweenTaps = 0.3f;
            t.commands.Add(new FloatCommandPair(0, setStage));
            t.commands.Add(new FloatCommandPair(0, openWindow));
        });
        return platform;
    }

    static void BuildProgressMap()
    {
        // Camera: dragged by the finger (Drag), kept within the current map's limits (CameraController, MapSelection),
        // its x kept between visits (PosRecorder, from the SplashScreen).
        var cameraObject = Camera("Main Camera").gameObject;
        cameraObject.tag = "MainCamera";
        cameraObject.Add<AudioListener>();
        var cameraController = cameraObject.Add<CameraController>(c =>
        {
            c.width = 19.2f;
            c.height = 10.8f;
            c.min = new Vector2(-13, -5.4f);
            c.max = new Vector2(13, 5.4f);
        });
        cameraObject.Add<Drag>(d => d.controller = cameraController);
        var posRecorder = cameraObject.Add<PosRecorderCaller>(p => p.cameraToLoadPos = cameraObject);

        var map = Go("Progress Map").Add<ProgressMapManager>(m =>
        {
            m.images = new List<GameObject>();
            m.stagePlatforms = new List<GameObject>();
            m.interactiveObjects = new List<GameObject>();
            m.levelStars = new List<int> { 0, 3, 6 };
        });

        // World blockers: one per world but the last, put on the world's first platform while the stars are short.
        var blockers = Go("PlatformBlockers");
        map.platformBlockers = Enumerable.Range(1, 3).Select(i =>
        {
            var blocker = Go("PlatformBlocker " + i, blockers);
            blocker.Add<SpriteRenderer>(s => { s.sprite = Asset<Sprite>("Textures/ProgressMap/platform-blocker"); s.sortingOrder = 120; });
            var label = Go("Label", blocker).Add<TextMesh>();
            blocker.SetActive(false);
            return new ProgressMapManager.PlatformBlockerInfo { platformBlocker = blocker, platformBlockerText = label };
        }).ToArray();

        var canvas = Go("Canvas", (Transform)null, typeof(RectTransform), typeof(Canvas));
        var windowManager = Go("WindowManager").Add<WindowManager>();
        map.windowManager = windowManager;
        canvas.Add<ButtonsConfiguration>(b =>
        {
            b.buttonActivatedColor = Color.white;
            b.buttonDisableColor = new Color(0.6f, 0.6f, 0.6f);
            b.buttonSize = new Vector2(389, 380);
            b.iconSize = new Vector2(223, 237);
        });

        // Preloaders to the stage: "Preloader" for the preview and QuickPlay, "Preloader2" after the first-play video;
        // PlayVideoAfterSplashScreen turns on the one in use.
        var preloader = Off(PreloaderTo("BuyTowers", "Preloader"));
        var preloader2 = Off(PreloaderTo("BuyTowers", "Preloader2"));

        // Map tab: stars, the normal/Halloween map buttons, QuickPlay.
        var mapUI = Ui("MapUI", canvas);
        var starsPanel = PmPanel("StarsPanel", mapUI);
        map.starsText = Label("StarsText", starsPanel, "0");

        // Preview of a stage (opened by a platform's tap): world, level, stars, Next/Prev, heroes, play.
        var preview = PmPanel("PreviewPanel", canvas);
        var stars = Ui("Stars", preview).Add<Animator>();
        for (int i = 1; i <= 3; i++) Go("Star " + i, stars.gameObject).Add<SpriteRenderer>(s => s.sprite = Asset<Sprite>("Textures/ProgressMap/star" + i + "-gold"));
        var previewManager = preview.Add<PreviewPanelManager>(p =>
        {
            p.windowsManager = windowManager;
            p.progressMapManager = map;
            p.worldLabelText = Label("World", preview);
            p.stageLabelText = Label("Level", preview);
            p.stagePreviewImage = Image("StagePreview", preview);
            p.socialObject = Ui("Social", preview).Add<SkeletonGraphic>();
            p.ticket = PmPanel("Ticket", preview);
            p.StarsAnimator = stars;
            p.animContainer = stars.gameObject;
            p.preloader = preloader;
            p.preloader2 = preloader2;
        });
        map.previewPanel = preview;
        var closePreview = Button("ClosePreview", preview, previewManager.GoOut);
        closePreview.onClick.AddListener(closePreview.gameObject.Add<ClearGlobalInfosCommand>().Excecute);
        Button("Next", preview, map.Next);
        Button("Prev", preview, map.Prev);
        Button("PlayStage", preview, previewManager.GA_CALLS, posRecorder.SavePos, previewManager.GoToPlayScene);
        // QuickPlay plays the normal map's last open stage: it sits on the stars panel, shown on the normal map only.
        Button("QuickPlay", starsPanel, posRecorder.SavePos, previewManager.QuickPlay);

        // Heroes selector: the eight first heroes, locked or not by Data/User/Heroes; play with exactly four.
        var heroes = PmPanel("HeroesSelector", canvas);
        var selector = heroes.Add<HeroesSelectorManager>(h => h.windowsManager = windowManager);
        GameObject HeroButton(string hero)
        {
            var button = Button("Hero " + hero, heroes);
            button.onClick.AddListener(() => selector.TapHeroe(button.gameObject));
            Ui("Heroe", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = Asset<Sprite>("Textures/Cards/" + hero);
            Ui("Chain", button.gameObject, typeof(Image));
            Ui("Slot", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = Asset<Sprite>("Textures/ProgressMap/slot-normal");
            Ui("InfoButton", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = Asset<Sprite>("Textures/ProgressMap/info-normal");
            return button.gameObject;
        }
        selector.theOldStrongmanButton = HeroButton("TheOldStrongman");
        selector.theBeardedLadyButton = HeroButton("TheBeardedLady");
        selector.theMagicianButton = HeroButton("TheMagician");
        selector.theMimeButton = HeroButton("TheMime");
        selector.theElephantButton = HeroButton("TheElephant");
        selector.theMonkeyButton = HeroButton("TheMonkey");
        selector.theFireblowerButton = HeroButton("TheFireblower");
        selector.theJugglerButton = HeroButton("TheJuggler");
        selector.heroesContainerLabel1 = Label("HeroesLabel", heroes, "Choose").gameObject;
        selector.heroesContainerLabel2 = Label("HeroesLeft", heroes, "4").gameObject;
        selector.heroesContainerLabel3 = Label("HeroesLabel2", heroes, "heroes").gameObject;
        var heroesPlay = Button("HeroesPlay", heroes, selector.GoOut, previewManager.GA_CALLS, posRecorder.SavePos, previewManager.GoToPlayScene);
        heroesPlay.gameObject.Add<SkeletonGraphic>();
        selector.playButton = heroesPlay.gameObject;
        Button("HeroesClear", heroes, selector.ClearAllButtonsSlots);
        Button("HeroesBack", heroes, () => windowManager.CloseWindow(heroes));
        Button("Heroes", preview, () => windowManager.OpenWindow(heroes));

        // Map tabs: each switches the map, the camera limits, the music, the stars panel and the world blockers.
        void MapButton(string name, MapType type)
        {
            var button = Button(name, mapUI);
            Ui("Icon", button.gameObject, typeof(Image));
            Ui("Circle", button.gameObject, typeof(Image));
            button.gameObject.Add<ButtonSelectionMap>(b => b.buttonMap = type);
            var selection = button.gameObject.Add<ButtonSelection>(b => { b.ownerPanel = mapUI; b.starsPanel = starsPanel; b.platformBlockers = blockers; });
            button.onClick.AddListener(() => map.SelectMap(type.ToString()));
            button.onClick.AddListener(() => cameraController.SelectMap(type.ToString()));
            button.onClick.AddListener(selection.ActiveButton);
        }
        MapButton("NormalMap", MapType.ProgressMap);
        MapButton("HalloweenMap", MapType.HalloweenMap);

        // Counters: lives (up to four, mm:ss to the next one, full label at four), golden candies, gems.
        var counters = Ui("Counters", canvas);
        var lives = Ui("Lives", counters, typeof(SkeletonGraphic));
        var livesLabel = Ui("LivesLabel", lives);
        var minutes = Label("LivesMinutes", livesLabel, "00");
        var seconds = Label("LivesSeconds", livesLabel, "00");
        var fullLabel = Label("LivesFull", livesLabel, "FULL");
        fullLabel.gameObject.SetActive(false);
        lives.Add<LifeCounterController>(l =>
        {
            l.counterList = Enumerable.Range(0, 5).Select(i => Asset<Sprite>("Textures/UI/lives-" + i)).ToArray();
            l.counterImage = Image("LivesCount", lives);
            l.minutes = minutes;
            l.colon = Label("LivesColon", livesLabel, ":");
            l.seconds = seconds;
            l.fullLabel = fullLabel;
            l.labelContainer = livesLabel;
            l.texts = new List<Text> { minutes, seconds };
        });
        var candies = Ui("GoldenCandies", counters, typeof(SkeletonGraphic));
        var candiesLabel = Ui("GoldenCandiesLabel", candies);
        var candiesText = Label("GoldenCandiesText", candiesLabel, "0");
        candies.Add<GoldenCandyCounterController>(g => { g.goldenCandyLabel = candiesText; g.labelContainer = candiesLabel; g.texts = new List<Text> { candiesText }; });
        var gems = Ui("Gems", counters, typeof(SkeletonGraphic));
        var gemsLabel = Ui("GemsLabel", gems);
        var gemsText = Label("GemsText", gemsLabel, "0");
        gems.Add<GemsCounterController>(g => { g.gemLabel = gemsText; g.labelContainer = gemsLabel; g.texts = new List<Text> { gemsText }; });

        // Settings: the button expands the menu, whose buttons appear one by one.
        var settingsMenu = Ui("SettingsMenu", canvas);
        var buttons = settingsMenu.Add<SettingButtons>(s => s.timeToOnButtons = 0.1f);
        var settingsButton = Button("Settings", canvas);
        var settingsSpine = settingsButton.gameObject.Add<SkeletonGraphic>();
        var settingsController = settingsButton.gameObject.Add<SettingsBtnController>();
        settingsButton.onClick.AddListener(settingsController.OnClick);
        settingsButton.onClick.AddListener(buttons.OpenSettingsMenu);
        var mute = Button("Mute", settingsMenu, buttons.MuteUnmute);
        buttons.MuteIcon = Ui("MuteIcon", mute.gameObject, typeof(Image));
        buttons.UnmuteIcon = Ui("UnmuteIcon", mute.gameObject, typeof(Image));
        buttons.credits = PmPanel("CreditsPanel", canvas, false);
        Label("CreditsText", buttons.credits, "Credits");
        Button("CloseCredits", buttons.credits, buttons.OffCredits);
        var optionsWindow = PmPanel("OptionsWindow", canvas, false);
        buttons.SettingButtonsContainer = new List<GameObject>
        {
            mute.gameObject,
            Button("Credits", settingsMenu, buttons.OnCredits).gameObject,
            Button("Options", settingsMenu, () => windowManager.OpenWindow(optionsWindow)).gameObject,
            Button("ResetAccount", settingsMenu, () => Backend.Instance.ResetPlayFabAccount(() => { }, () => { })).gameObject,
        };
        buttons.SettingButtonsContainer.ForEach(b => b.SetActive(false));
        buttons.playFabIDContainer = PmPanel("PlayerID", settingsMenu, false);
        buttons.playFabID = Label("PlayerIDText", buttons.playFabIDContainer);
        buttons.appID = Label("Version", buttons.playFabIDContainer);
        buttons.LanguagesSection = Ui("Languages", settingsMenu);
        var languages = buttons.LanguagesSection.Add<MenuManager>();
        Button("English", buttons.LanguagesSection, languages.SetEnglish);
        Button("Spanish", buttons.LanguagesSection, languages.SetSpanish);
        Button("German", buttons.LanguagesSection, languages.SetGerman);
        Button("French", buttons.LanguagesSection, languages.SetFrench);
        Button("Portuguese", buttons.LanguagesSection, languages.SetPortuguese);
        Button("Italian", buttons.LanguagesSection, languages.SetItalian);
        buttons.LanguagesSection.SetActive(false);

        // Options: music and sound toggles, saved by GameSettings (on the global manager).
        var musicToggle = Ui("MusicToggle", optionsWindow).Add<Toggle>();
        musicToggle.onValueChanged.AddListener(on => GameSettings.Instance.MuteMusic(on));
        var soundToggle = Ui("SoundToggle", optionsWindow).Add<Toggle>();
        soundToggle.onValueChanged.AddListener(on => GameSettings.Instance.MuteSound(on));
        optionsWindow.Add<OptionsWindowController>(o => { o.musicToggle = musicToggle; o.soundToggle = soundToggle; });
        Button("CloseOptions", optionsWindow, () => windowManager.CloseWindow(optionsWindow));

        // Tutorials and panels shown once.
        var envelopes = Ui("EnvelopesTutorial", canvas).Add<EnvelopesTutorial>(e => e.tutorial = PmPanel("EnvelopesTutorialPanel", canvas, false));
        Button("CloseEnvelopesTutorial", envelopes.tutorial, envelopes.OffTutorial);
        var thanks = Ui("ThanksForPlaying", canvas).Add<ThanksForPlaying>(t =>
        {
            t.ultimateLevel = 5;
            t.thanksForPlaying = PmPanel("ThanksForPlayingPanel", canvas, false);
        });
        Button("CloseThanks", thanks.thanksForPlaying, thanks.OffThanksForPlaying);
        var rewardedPanel = PmPanel("RewardedPanel", canvas);

        // A new map visit starts with no stage or heroes chosen (and unlocks them after a stage).
        var clear = Go("ClearGlobalInfos").Add<ClearGlobalInfosCommand>();
        clear.gameObject.Add<OnEnableGesture>(g => g.commands.Add(new FloatCommandPair(0, clear)));

        BuildProgressMapWindows(canvas, windowManager);

        // First play: the comic (15 s or a tap), then the intro video, then the first stage.
        var video = Ui("IntroVideo", canvas, typeof(AudioSource));
        var player = video.Add<VideoPlayer>(v => v.clip = Asset<VideoClip>("Video/Intro"));
        var comic = PmPanel("ComicTrip", video, false);
        var videoPanel = PmPanel("VideoPanel", video, false);
        video.Add<PlayVideoAfterSplashScreen>(p =>
        {
            p.videoPlayer = player;
            p.OnPlaybackEnd = new UnityEvent();
            p.rawImage = Ui("VideoImage", videoPanel).Add<RawImage>();
            p.color = Color.black;
            p.panelManager = previewManager;
            p.panel = videoPanel;
            p.text = Label("VideoText", videoPanel);
            p.text2 = Label("VideoText2", videoPanel);
            p.comicTrip = comic;
            p.rewardedPanel = rewardedPanel;
            p.generalButton = Button("ComicButton", comic);
            p.preloader = preloader;
            p.preloader2 = preloader2;
        });
    }
}
