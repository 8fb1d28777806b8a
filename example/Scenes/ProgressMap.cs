// The ProgressMap scene as the editor had it: the camera that drags over the map, the map built by ProgressMapManager
// from the data (platforms from the Prefabs/StagePlatform prefab, world blockers), and the UI canvas "Canvas": map
// tabs (normal/Halloween), stars, lives/golden candy/gems counters, QuickPlay, the preview panel and heroes selector
// windows, settings, options, tutorials, thanks panel, the first-play comic and video, the preloaders to BuyTowers.
// The deck, card upgrade, boosters and shop windows come from ProgressMapWindows.cs (BuildProgressMapWindows).
using System;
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
    static partial void BuildProgressMapWindows(GameObject canvas);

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

    static Sprite PmSprite(string path) => Resources.Load("Textures/" + path, typeof(Sprite)) as Sprite;

    static GameObject PmUI(string name, GameObject parent, params Type[] components) =>
        Go(name, parent, components.Prepend(typeof(RectTransform)).ToArray());

    static Text PmText(string name, GameObject parent, string text = "") => PmUI(name, parent).Add<Text>(t => t.text = text);

    static Button PmButton(string name, GameObject parent, params UnityAction[] clicks)
    {
        var button = PmUI(name, parent, typeof(Image)).Add<Button>();
        foreach (var click in clicks) button.onClick.AddListener(click);
        return button;
    }

    static GameObject PmPanel(string name, GameObject parent, bool active = true)
    {
        var panel = PmUI(name, parent, typeof(Image));
        panel.SetActive(active);
        return panel;
    }

    // One stage of the map: its platform sprite, number (text and shadow), three stars, a collider to tap it and the
    // tap gesture that sets the stage in GlobalInfos and opens the preview panel (ProgressMapManager sets the target).
    static GameObject BuildStagePlatform()
    {
        var platform = Go("StagePlatform");
        platform.Add<SpriteRenderer>(s => { s.sprite = PmSprite("ProgressMap/platform-unlock"); s.sortingOrder = 110; });
        platform.Add<CircleCollider2D>(c => c.radius = 0.8f);
        var index = Go("Index", platform);
        index.transform.localPosition = new Vector3(0, 0, -0.1f);
        Go("Shadow", index).Add<TextMesh>();
        Go("Text", index).Add<TextMesh>();
        var progress = Go("Progress", platform);
        for (int i = 1; i <= 3; i++)
            Go("Star " + i, progress).Add<SpriteRenderer>(s => s.sprite = PmSprite("ProgressMap/star" + i + "-gold")).transform.localPosition = new Vector3(i * 0.4f - 0.8f, 0.6f, 0);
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
        // its x kept between visits (PosRecorder, made once and kept across scenes).
        var cameraObject = Go("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.Add<Camera>(c => c.orthographicSize = 5.4f);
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
        if (UnityEngine.Object.FindObjectOfType<PosRecorder>() == null) Go("PosRecorder").Add<PosRecorder>();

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
            blocker.Add<SpriteRenderer>(s => { s.sprite = PmSprite("ProgressMap/platform-blocker"); s.sortingOrder = 120; });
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
        Preloader MapPreloader(string name)
        {
            var preloader = Go(name).Add<Preloader>(p =>
            {
                p.preloaderSceneName = "Preloader";
                p.nextSceneName = "BuyTowers";
                p.PreloaderMusic = new List<AudioClip> { Resources.Load("Audio/Music/Preloader", typeof(AudioClip)) as AudioClip };
            });
            preloader.gameObject.tag = "Preloader";
            preloader.gameObject.SetActive(false);
            return preloader;
        }
        var preloader = MapPreloader("Preloader");
        var preloader2 = MapPreloader("Preloader2");

        // Map tab: stars, the normal/Halloween map buttons, QuickPlay.
        var mapUI = PmUI("MapUI", canvas);
        var starsPanel = PmPanel("StarsPanel", mapUI);
        map.starsText = PmText("StarsText", starsPanel, "0");

        // Preview of a stage (opened by a platform's tap): world, level, stars, Next/Prev, heroes, play.
        var preview = PmPanel("PreviewPanel", canvas);
        var stars = PmUI("Stars", preview).Add<Animator>();
        for (int i = 1; i <= 3; i++) Go("Star " + i, stars.gameObject).Add<SpriteRenderer>(s => s.sprite = PmSprite("ProgressMap/star" + i + "-gold"));
        var previewManager = preview.Add<PreviewPanelManager>(p =>
        {
            p.windowsManager = windowManager;
            p.progressMapManager = map;
            p.worldLabelText = PmText("World", preview);
            p.stageLabelText = PmText("Level", preview);
            p.stagePreviewImage = PmUI("StagePreview", preview).Add<Image>();
            p.socialObject = PmUI("Social", preview).Add<SkeletonGraphic>();
            p.ticket = PmPanel("Ticket", preview);
            p.StarsAnimator = stars;
            p.animContainer = stars.gameObject;
            p.preloader = preloader;
            p.preloader2 = preloader2;
        });
        map.previewPanel = preview;
        var closePreview = PmButton("ClosePreview", preview, previewManager.GoOut);
        closePreview.onClick.AddListener(closePreview.gameObject.Add<ClearGlobalInfosCommand>().Excecute);
        PmButton("Next", preview, map.Next);
        PmButton("Prev", preview, map.Prev);
        PmButton("PlayStage", preview, previewManager.GA_CALLS, posRecorder.SavePos, previewManager.GoToPlayScene);
        // QuickPlay plays the normal map's last open stage: it sits on the stars panel, shown on the normal map only.
        PmButton("QuickPlay", starsPanel, posRecorder.SavePos, previewManager.QuickPlay);

        // Heroes selector: the eight first heroes, locked or not by Data/User/Heroes; play with exactly four.
        var heroes = PmPanel("HeroesSelector", canvas);
        var selector = heroes.Add<HeroesSelectorManager>(h => h.windowsManager = windowManager);
        GameObject HeroButton(string hero)
        {
            var button = PmButton("Hero " + hero, heroes);
            button.onClick.AddListener(() => selector.TapHeroe(button.gameObject));
            PmUI("Heroe", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = PmSprite("Cards/" + hero);
            PmUI("Chain", button.gameObject, typeof(Image));
            PmUI("Slot", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = PmSprite("ProgressMap/slot-normal");
            PmUI("InfoButton", button.gameObject, typeof(Image)).GetComponent<Image>().sprite = PmSprite("ProgressMap/info-normal");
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
        selector.heroesContainerLabel1 = PmText("HeroesLabel", heroes, "Choose").gameObject;
        selector.heroesContainerLabel2 = PmText("HeroesLeft", heroes, "4").gameObject;
        selector.heroesContainerLabel3 = PmText("HeroesLabel2", heroes, "heroes").gameObject;
        var heroesPlay = PmButton("HeroesPlay", heroes, selector.GoOut, previewManager.GA_CALLS, posRecorder.SavePos, previewManager.GoToPlayScene);
        heroesPlay.gameObject.Add<SkeletonGraphic>();
        selector.playButton = heroesPlay.gameObject;
        PmButton("HeroesClear", heroes, selector.ClearAllButtonsSlots);
        PmButton("HeroesBack", heroes, () => windowManager.CloseWindow(heroes));
        PmButton("Heroes", preview, () => windowManager.OpenWindow(heroes));

        // Map tabs: each switches the map, the camera limits, the music, the stars panel and the world blockers.
        void MapButton(string name, MapType type)
        {
            var button = PmButton(name, mapUI);
            PmUI("Icon", button.gameObject, typeof(Image));
            PmUI("Circle", button.gameObject, typeof(Image));
            button.gameObject.Add<ButtonSelectionMap>(b => b.buttonMap = type);
            var selection = button.gameObject.Add<ButtonSelection>(b => { b.ownerPanel = mapUI; b.starsPanel = starsPanel; b.platformBlockers = blockers; });
            button.onClick.AddListener(() => map.SelectMap(type.ToString()));
            button.onClick.AddListener(() => cameraController.SelectMap(type.ToString()));
            button.onClick.AddListener(selection.ActiveButton);
        }
        MapButton("NormalMap", MapType.ProgressMap);
        MapButton("HalloweenMap", MapType.HalloweenMap);

        // Counters: lives (up to four, mm:ss to the next one, full label at four), golden candies, gems.
        var counters = PmUI("Counters", canvas);
        var lives = PmUI("Lives", counters, typeof(SkeletonGraphic));
        var livesLabel = PmUI("LivesLabel", lives);
        var minutes = PmText("LivesMinutes", livesLabel, "00");
        var seconds = PmText("LivesSeconds", livesLabel, "00");
        var fullLabel = PmText("LivesFull", livesLabel, "FULL");
        fullLabel.gameObject.SetActive(false);
        lives.Add<LifeCounterController>(l =>
        {
            l.counterList = Enumerable.Range(0, 5).Select(i => PmSprite("UI/lives-" + i)).ToArray();
            l.counterImage = PmUI("LivesCount", lives).Add<Image>();
            l.minutes = minutes;
            l.colon = PmText("LivesColon", livesLabel, ":");
            l.seconds = seconds;
            l.fullLabel = fullLabel;
            l.labelContainer = livesLabel;
            l.texts = new List<Text> { minutes, seconds };
        });
        var candies = PmUI("GoldenCandies", counters, typeof(SkeletonGraphic));
        var candiesLabel = PmUI("GoldenCandiesLabel", candies);
        var candiesText = PmText("GoldenCandiesText", candiesLabel, "0");
        candies.Add<GoldenCandyCounterController>(g => { g.goldenCandyLabel = candiesText; g.labelContainer = candiesLabel; g.texts = new List<Text> { candiesText }; });
        var gems = PmUI("Gems", counters, typeof(SkeletonGraphic));
        var gemsLabel = PmUI("GemsLabel", gems);
        var gemsText = PmText("GemsText", gemsLabel, "0");
        gems.Add<GemsCounterController>(g => { g.gemLabel = gemsText; g.labelContainer = gemsLabel; g.texts = new List<Text> { gemsText }; });

        // Settings: the button expands the menu, whose buttons appear one by one.
        var settingsMenu = PmUI("SettingsMenu", canvas);
        var buttons = settingsMenu.Add<SettingButtons>(s => s.timeToOnButtons = 0.1f);
        var settingsButton = PmButton("Settings", canvas);
        var settingsSpine = settingsButton.gameObject.Add<SkeletonGraphic>();
        var settingsController = settingsButton.gameObject.Add<SettingsBtnController>();
        settingsButton.onClick.AddListener(settingsController.OnClick);
        settingsButton.onClick.AddListener(buttons.OpenSettingsMenu);
        var mute = PmButton("Mute", settingsMenu, buttons.MuteUnmute);
        buttons.MuteIcon = PmUI("MuteIcon", mute.gameObject, typeof(Image));
        buttons.UnmuteIcon = PmUI("UnmuteIcon", mute.gameObject, typeof(Image));
        buttons.credits = PmPanel("CreditsPanel", canvas, false);
        PmText("CreditsText", buttons.credits, "Credits");
        PmButton("CloseCredits", buttons.credits, buttons.OffCredits);
        var optionsWindow = PmPanel("OptionsWindow", canvas, false);
        buttons.SettingButtonsContainer = new List<GameObject>
        {
            mute.gameObject,
            PmButton("Credits", settingsMenu, buttons.OnCredits).gameObject,
            PmButton("Options", settingsMenu, () => windowManager.OpenWindow(optionsWindow)).gameObject,
            PmButton("ResetAccount", settingsMenu, () => Backend.Instance.ResetPlayFabAccount(() => { }, () => { })).gameObject,
        };
        buttons.SettingButtonsContainer.ForEach(b => b.SetActive(false));
        buttons.playFabIDContainer = PmPanel("PlayerID", settingsMenu, false);
        buttons.playFabID = PmText("PlayerIDText", buttons.playFabIDContainer);
        buttons.appID = PmText("Version", buttons.playFabIDContainer);
        buttons.LanguagesSection = PmUI("Languages", settingsMenu);
        var languages = buttons.LanguagesSection.Add<MenuManager>();
        PmButton("English", buttons.LanguagesSection, languages.SetEnglish);
        PmButton("Spanish", buttons.LanguagesSection, languages.SetSpanish);
        PmButton("German", buttons.LanguagesSection, languages.SetGerman);
        PmButton("French", buttons.LanguagesSection, languages.SetFrench);
        PmButton("Portuguese", buttons.LanguagesSection, languages.SetPortuguese);
        PmButton("Italian", buttons.LanguagesSection, languages.SetItalian);
        buttons.LanguagesSection.SetActive(false);

        // Options: music and sound toggles, saved by GameSettings (on the global manager).
        var musicToggle = PmUI("MusicToggle", optionsWindow).Add<Toggle>();
        musicToggle.onValueChanged.AddListener(on => GameSettings.Instance.MuteMusic(on));
        var soundToggle = PmUI("SoundToggle", optionsWindow).Add<Toggle>();
        soundToggle.onValueChanged.AddListener(on => GameSettings.Instance.MuteSound(on));
        optionsWindow.Add<OptionsWindowController>(o => { o.musicToggle = musicToggle; o.soundToggle = soundToggle; });
        PmButton("CloseOptions", optionsWindow, () => windowManager.CloseWindow(optionsWindow));

        // Quit menu on the back key, kept across scenes (made once).
        if (UnityEngine.Object.FindObjectOfType<QuitButtonManager>() == null)
        {
            var quitCanvas = Go("QuitCanvas", (Transform)null, typeof(RectTransform), typeof(Canvas));
            var quit = quitCanvas.Add<QuitButtonManager>(q => q.quitMenu = PmPanel("QuitMenu", quitCanvas, false));
            PmButton("QuitYes", quit.quitMenu, quit.Quit);
            PmButton("QuitNo", quit.quitMenu, quit.Back);
        }

        // Tutorials and panels shown once.
        var envelopes = PmUI("EnvelopesTutorial", canvas).Add<EnvelopesTutorial>(e => e.tutorial = PmPanel("EnvelopesTutorialPanel", canvas, false));
        PmButton("CloseEnvelopesTutorial", envelopes.tutorial, envelopes.OffTutorial);
        var thanks = PmUI("ThanksForPlaying", canvas).Add<ThanksForPlaying>(t =>
        {
            t.ultimateLevel = 5;
            t.thanksForPlaying = PmPanel("ThanksForPlayingPanel", canvas, false);
        });
        PmButton("CloseThanks", thanks.thanksForPlaying, thanks.OffThanksForPlaying);
        var rewardedPanel = PmPanel("RewardedPanel", canvas);

        // A new map visit starts with no stage or heroes chosen (and unlocks them after a stage).
        var clear = Go("ClearGlobalInfos").Add<ClearGlobalInfosCommand>();
        clear.gameObject.Add<OnEnableGesture>(g => g.commands.Add(new FloatCommandPair(0, clear)));

        BuildProgressMapWindows(canvas);

        // First play: the comic (15 s or a tap), then the intro video, then the first stage.
        var video = PmUI("IntroVideo", canvas, typeof(AudioSource));
        var player = video.Add<VideoPlayer>(v => v.clip = Resources.Load("Video/Intro", typeof(VideoClip)) as VideoClip);
        var comic = PmPanel("ComicTrip", video, false);
        var videoPanel = PmPanel("VideoPanel", video, false);
        video.Add<PlayVideoAfterSplashScreen>(p =>
        {
            p.videoPlayer = player;
            p.OnPlaybackEnd = new UnityEvent();
            p.rawImage = PmUI("VideoImage", videoPanel).Add<RawImage>();
            p.color = Color.black;
            p.panelManager = previewManager;
            p.panel = videoPanel;
            p.text = PmText("VideoText", videoPanel);
            p.text2 = PmText("VideoText2", videoPanel);
            p.comicTrip = comic;
            p.rewardedPanel = rewardedPanel;
            p.generalButton = PmButton("ComicButton", comic);
            p.preloader = preloader;
            p.preloader2 = preloader2;
        });
    }
}
