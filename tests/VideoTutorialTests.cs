/*
 * Each test plays the same GameRun more than once, so later runs start from what earlier runs
 * saved. Asserts on the captured output check which panels show on the first run and which stay
 * off after that. A new save plays the comic and intro video once, and a save with five stages
 * unlocked shows the map panels by its saved progress.
 */
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// The first-play comic and videos, and the map's one-time panels.
public class VideoTutorialTests
{
    [Fact]
    public void ANewSaveSeesTheComicAndIntroVideoOnce()
    {
        var run = new GameRun();
        // After 6.8 seconds of waits the intro video is still up; 1.5 more seconds takes it past
        // its end.
        var first = run.Play(ToMap + "show ComicTrip\nwait 12\ntap ComicButton\nshow VideoPanel\nwait 6.5\nwait 0.3\nshow FirstStageVideo\n"
            + "show PausePanel\nwait 1.5\nshow FirstStageVideo\nshow PausePanel\n");
        Assert.Contains("ComicTrip: active=True", first);
        Assert.Single(Regex.Matches(first, "Video Played"));
        Assert.Contains("VideoPanel: active=True", first);
        Assert.Contains("[scene] loaded BuyTowers", first);
        // The first stage's intro video plays with the stage paused, then goes and the stage goes on.
        Assert.Matches("FirstStageVideo: active=True\\s+> show PausePanel\\s+PausePanel: active=True", first);
        Assert.Matches("FirstStageVideo: active=False\\s+> show PausePanel\\s+PausePanel: active=False", first);

        // Same save as the first run, so the comic and video are already marked seen.
        var second = run.Play(ToMap + "wait 16\nshow ComicTrip\nshow Preloader\n");
        Assert.DoesNotContain("Video Played", second);
        Assert.DoesNotContain("[scene] loaded BuyTowers", second);
        Assert.Contains("ComicTrip: active=False", second);
        Assert.Contains("Preloader: active=True", second);
    }

    [Fact]
    public void MapTutorialsAndThanksShowOnce()
    {
        // Progress is saved for stages 0 to 3 only, so the thanks panel stays off until Set adds
        // stage 4.
        var run = new GameRun { Offline = true }.Save(Seen + ", \"lvls_Unlocked_ProgressMap\": 5, "
            + "\"lvl_ProgressMap0\": 3, \"lvl_ProgressMap1\": 2, \"lvl_ProgressMap2\": 3, \"lvl_ProgressMap3\": 1");
        const string look = ToMap + "show EnvelopesTutorialPanel\nshow ThanksForPlayingPanel\n";
        var notDone = run.Play(look);
        Assert.Contains("EnvelopesTutorialPanel: active=True", notDone);
        Assert.Contains("ThanksForPlayingPanel: active=False", notDone);

        // With stage 4's progress saved, the envelopes tutorial is off and the thanks panel shows
        // until CloseThanks.
        var done = run.Set("\"lvl_ProgressMap4\": 1").Play(look + "tap CloseThanks\nshow ThanksForPlayingPanel\n");
        Assert.Contains("EnvelopesTutorialPanel: active=False", done);
        Assert.Matches("ThanksForPlayingPanel: active=True(.|\\n)*ThanksForPlayingPanel: active=False", done);

        // The deck-screen tutorial comes after the first booster only; the Deck button closes it.
        var booster = "tap Envelopes\nwait 1\n" + Open("BoosterGems") + "show DeckTutorialHand\n";
        // A booster is opened twice in this run; the third match needs the hand to stay off after
        // the second booster.
        var again = run.Play(look + booster + "tap CloseEnvelopes\nwait 1\ntap Deck\nshow DeckTutorialHand\ntap CloseDeck\nwait 1\n" + booster);
        Assert.Contains("ThanksForPlayingPanel: active=False", again);
        Assert.Matches("DeckTutorialHand: active=True(.|\\n)*DeckTutorialHand: active=False(.|\\n)*DeckTutorialHand: active=False", again);
    }
}
