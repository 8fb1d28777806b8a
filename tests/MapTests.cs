/*
 * Checks the progress map against device saves made by Started, which runs a first start to the
 * splash screen and then sets the given keys. Each test plays from the start to the map and
 * matches the printed object states in one output string. Many asserts include the echoed ">
 * action" lines, so each state is tied to the show that printed it.
 */
using Xunit;
using static GameRun;

// The progress map from the saved progress, and choosing a stage to play.
public class MapTests
{
    // Returning players' device saves (Started: a first start, then these keys set), here with three stages open.
    const string ThreeOpen = Seen + ",\"lvls_Unlocked_ProgressMap\":3,\"lvl_ProgressMap0\":5,\"lvl_ProgressMap1\":2";

    [Fact]
    public void MapShowsSavedProgressOfEachMap()
    {
        var output = Started(ThreeOpen + ",\"lvls_Unlocked_HalloweenMap\":2,\"lvl_HalloweenMap0\":3").Play(ToMap
            + "show StarsText\nshow StagePlatform(Clone)#3\nshow StagePlatform(Clone)#4\n"
            + "show Progress/Star 3#1\nshow Progress/Star 1#2\nshow Progress/Star 2#2\nshow Progress/Star 1#3\n"
            + "show PlatformBlocker 2\nshow PlatformBlocker 3/Label\n"
            + "tap HalloweenMap\nwait 1\nshow StarsPanel\nshow StagePlatform(Clone)#2\nshow Progress/Star 2#1\nshow Progress/Star 3#1\n");
        // Cuts the output at the first map show, so nothing printed before the map can satisfy the
        // asserts. If the marker is missing, IndexOf gives -1 and Substring throws, which fails
        // the test.
        var map = output.Substring(output.IndexOf("> show StarsText"));
        // The same cut at the map switch, so the Halloween asserts only see states printed after
        // HalloweenMap was tapped.
        var halloween = map.Substring(map.IndexOf("> tap HalloweenMap"));
        Assert.Contains("StarsText: active=True text=\"4\"", map);
        // With three stages open, platform #3 shows the unlock sprite and #4 the lock sprite.
        Assert.Contains("StagePlatform(Clone): active=True sprite=platform-unlock\n> show StagePlatform(Clone)#4\nStagePlatform(Clone): active=True sprite=platform-lock", map);
        Assert.Contains("Star 3: active=True", map);
        // The echo lines pin each star to its own show, since several stars print under the same
        // name "Star 1".
        Assert.Contains("Star 1: active=True sprite=star1-gold\n> show Progress/Star 2#2\nStar 2: active=False", map);
        Assert.Contains("> show Progress/Star 1#3\nStar 1: active=False", map);
        Assert.Contains("PlatformBlocker 2: active=False", map);
        // The blocker label's first number matches the StarsText total of 4 asserted above.
        Assert.Contains("Label: active=True text=\"4<color=red>/6</color>\"", map);
        Assert.Contains("StarsPanel: active=False", halloween);
        Assert.Contains("StagePlatform(Clone): active=True sprite=platform-unlock", halloween);
        Assert.Contains("Star 2: active=True", halloween);
        Assert.Contains("Star 3: active=False", halloween);
    }

    [Fact]
    public void WorldShortOfStarsStaysClosedAfterSwitchingMaps()
    {
        // Only two stars are saved on stage 1 here, so the label reads 1 of 3 and platform #3
        // stays blocked.
        var output = Started(Seen + ",\"lvls_Unlocked_ProgressMap\":3,\"lvl_ProgressMap0\":2").Play(ToMap
            + "show PlatformBlocker 2/Label\ntap StagePlatform(Clone)#3\nwait 1\nshow PreviewPanel\n"
            + "tap HalloweenMap\nwait 1\ntap NormalMap\nwait 1\ntap StagePlatform(Clone)#3\nwait 1\nshow PreviewPanel\n");
        Assert.Contains("Label: active=True text=\"1<color=red>/3</color>\"", output);
        Assert.DoesNotContain("PreviewPanel: active=True", output);
        // Split yields one part more than the number of matches, so 2 means both taps, before and
        // after switching maps, left the preview closed.
        Assert.Equal(2, output.Split("PreviewPanel: active=False").Length - 1);
    }

    [Fact]
    public void PlatformPreviewThenFourHeroesPlaysThatStage()
    {
        var output = Started(ThreeOpen).Play(ToMap
            + "tap StagePlatform(Clone)#2\nwait 1\nshow World\nshow Level\nshow PreviewPanel/Stars\n"
            + "tap Next\nwait 1\ntap Next\nwait 1\nshow Level\ntap Prev\nwait 1\nshow Level\n"
            + "tap Heroes\nwait 1\ntap Hero TheMime\nshow HeroesLeft\ntap HeroesPlay\nwait 1\n"
            + "tap Hero TheElephant\nshow HeroesLeft\ntap HeroesPlay\nwait 7\nshow WavesTotal\n");
        // The preview opens on the tapped platform's world and level, and Next and Prev then step
        // the level.
        Assert.Contains("World: active=True text=\"World 1\"\n> show Level\nLevel: active=True text=\"Level 2\"", output);
        Assert.Contains("Stars: active=True Stars=1", output);
        Assert.Contains("> tap Next\n> wait 1\n> show Level\nLevel: active=True text=\"Level 3\"\n> tap Prev\n> wait 1\n> show Level\nLevel: active=True text=\"Level 2\"", output);
        Assert.Contains("HeroesLeft: active=True text=\"1\"\n> tap HeroesPlay\n> wait 1\n> tap Hero TheElephant", output);
        Assert.Contains("HeroesLeft: active=True text=\"0\"", output);
        Assert.Contains("[scene] loaded BuyTowers", output);
        Assert.Contains("WavesTotal: active=True text=\"3\"", output);
    }

    [Fact]
    public void QuickPlayRunsTheLastOpenStageOfTheNormalMap()
    {
        var output = Started(Seen + ",\"lvls_Unlocked_ProgressMap\":2,\"lvl_ProgressMap0\":5").Play(ToMap
            + "tap HalloweenMap\nwait 1\nshow QuickPlay\ntap NormalMap\nwait 1\ntap QuickPlay\nwait 10\nshow WavesTotal\n");
        // QuickPlay is hidden while the Halloween map is shown.
        Assert.Contains("QuickPlay: active=False", output);
        Assert.Contains("[scene] loaded BuyTowers", output);
        Assert.Contains("WavesTotal: active=True text=\"3\"", output);
        // The stage reached its first wave within the ten seconds waited.
        Assert.Contains("NewWave #: 1", output);
    }
}
