using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// Time in a stage: pause, fast forward, and the tutorials that hold the clocks once per save.
public class TimeTests
{
    static readonly string Stage2 = Stage(2) + "wait 6\n";
    static readonly string Seconds = string.Concat(Enumerable.Repeat("wait 1\n", 30));

    // The output from the last `from` to the next `to` after it.
    static string Between(string output, string from, string to)
    {
        var rest = output.Substring(output.LastIndexOf(from));
        return rest.Substring(0, rest.IndexOf(to));
    }

    static int SecondsUntil(string output, string from, string line) => Regex.Matches(Between(output, from, line), "> wait 1\n").Count;

    [Fact]
    public void PauseHoldsEnemiesAndWavesAndFastForwardEndsTheWavesSooner()
    {
        var run = new GameRun().Save(Seen + ", \"lvls_Unlocked_ProgressMap\": 2, \"lvl_ProgressMap0\": 5");
        const string babies = "show Baby(Clone)#1\nshow Baby(Clone)#2\n";
        // The first wave's enemies are on their way to the babies when the stage is paused for a minute.
        var paused = run.Play(ToMap + Stage2 + "wait 5\ntap Pause\nshow PausePanel\nwait 60\n" + babies + "tap Pause\nshow PausePanel\n" + Seconds + babies);
        Assert.Contains("NewWave #: 1", Between(paused, "> tap PlayStage", "> tap Pause"));
        var pause = Between(paused, "> tap Pause\n> show PausePanel\nPausePanel: active=True", "> tap Pause\n");
        Assert.DoesNotMatch("Tirando|Termine|NewWave|active=False", pause);
        Assert.Matches("PausePanel: active=False(.|\\n)*Baby\\(Clone\\): active=False", paused);
        var plain = SecondsUntil(paused, "> show PausePanel\nPausePanel: active=False", "Termine wave 2 de 3");

        var fast = run.Play(ToMap + Stage2 + "wait 5\ntap FastForward\n" + Seconds + "show FastForwardTutorialPanel\n");
        var faster = SecondsUntil(fast, "> tap FastForward", "Termine wave 2 de 3");
        Assert.InRange(faster, plain / 2 - 2, plain - 5);
        // The first run left before wave 3: the fast-forward tutorial still comes at wave 3.
        Assert.Contains("FastForwardTutorialPanel: active=True", fast);
    }

    [Fact]
    public void PauseHoldsTheBearOnItsPath()
    {
        // An elephant's two kills pay for the Bear, dropped by the path; its walk stops for the pause.
        var run = new GameRun().Save(Seen + ", \"CardSlot1\": 2, \"CardSlot2\": 14, \"CardSlot3\": 3");
        var output = run.Play(ToMap + Stage(1) + "wait 20\ndrag Card1 to Platform(Clone)#1\nwait 17\ndrag Card2 to 1 2.8\nwait 0.5\n"
            + "where BearPath(Clone)\ntap Pause\nwait 5\nwhere BearPath(Clone)\ntap Pause\nwait 1\nwhere BearPath(Clone)\n");
        var at = All(output, "BearPath\\(Clone\\): at (.+)");
        Assert.Equal(3, at.Length);
        Assert.Equal(at[0], at[1]);
        Assert.NotEqual(at[1], at[2]);
    }

    [Fact]
    public void OnANewSaveTheHandAndAlertsHoldTheClocksOnce()
    {
        var run = new GameRun();
        var first = run.Play(ToMap + "tap ComicButton\nwait 28\nshow TutorialHand\ndrag Card1 to -3 2.2\nshow TutorialHand\nwait 70\n"
            + "show AlertPanel\nwait 10\ntap AlertClose\nwait 40\nshow WinButtons\ntap ToMap\nwait 8\n" + Stage2
            + "drag Card1 to 3 2.2\nshow DefenderAlertPanel\nwait 10\ntap DefenderAlertClose\nwait 14\nshow Wave\nwait 30\n"
            + "show FastForwardTutorialPanel\nwait 5\ntap FastForwardTutorialClose\nwait 5\n");
        // Stage 1 waits for the first hero while the hand plays; the time alert holds the clocks until closed.
        Assert.DoesNotContain("NUEVA WAVE", Between(first, "[scene] loaded BuyTowers", "> drag Card1"));
        Assert.Matches("TutorialHand: active=True\\s+> drag Card1 to -3 2.2\\s+Stop tutorial!\\s+> show TutorialHand\\s+TutorialHand: active=False", first);
        Assert.Contains("AlertPanel: active=True", first);
        Assert.DoesNotMatch("Tirando|Termine", Between(first, "> show AlertPanel", "> tap AlertClose"));
        Assert.Contains("WinButtons: active=True", first);
        // Stage 2: the defender alert after the first hero, then the stage at its own pace (not fast forward by itself).
        Assert.Contains("DefenderAlertPanel: active=True", first);
        Assert.DoesNotContain("NUEVA WAVE", Between(first, "> drag Card1 to 3 2.2", "> tap DefenderAlertClose"));
        Assert.Matches("> show Wave\\s+Wave: active=True text=\"1\"", first);
        // At wave 3 the fast-forward tutorial holds the clocks until closed.
        Assert.Contains("FastForwardTutorialPanel: active=True", first);
        Assert.DoesNotContain("Termine wave 3", Between(first, "> show FastForwardTutorialPanel", "> tap FastForwardTutorialClose"));
        Assert.Contains("Termine wave 3", first.Substring(first.LastIndexOf("> tap FastForwardTutorialClose")));

        var second = run.Play(ToMap + Stage(1) + "wait 9\ndrag Card1 to -3 2.2\nwait 70\nshow AlertPanel\n"
            + "wait 40\nshow WinButtons\ntap ToMap\nwait 8\n" + Stage2 + "drag Card1 to 3 2.2\nshow DefenderAlertPanel\nwait 50\nshow FastForwardTutorialPanel\nshow Wave\n");
        Assert.Contains("AlertPanel: active=False", second);
        Assert.Contains("WinButtons: active=True", second);
        Assert.Contains("DefenderAlertPanel: active=False", second);
        Assert.Matches("FastForwardTutorialPanel: active=False\\s+> show Wave\\s+Wave: active=True text=\"3\"", second);
    }
}
