using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The start (splash, sign-in, data, Play, preloader, map), online and offline; a second start finds the saves.
public class StartTests
{
    static readonly string Shows = "show GoldenCandiesText\nshow GemsText\nshow LivesCount\n"
        + string.Concat(Enumerable.Range(1, 5).Select(i => $"show Slot{i}/Name\n"));

    static void AssertFirstRunMap(string output)
    {
        Assert.Matches(@"\[scene\] loaded SplashPreloader\s+\[scene\] loaded SplashScreen", output);
        Assert.Matches(@"tap Play\s+> wait 10\s+\[scene\] loaded Preloader\s+\[scene\] loaded ProgressMap", output);
        Assert.Contains("GoldenCandiesText: active=True text=\"500\"", output);
        Assert.Contains("GemsText: active=True text=\"70\"", output);
        Assert.Contains("LivesCount: active=True sprite=lives-1", output);
        Assert.Matches("(?s)Slot1/Name\\s+Name: \\S+ text=\"The Elephant.*The Fire Blower.*The Juggler.*The Magician.*The Mime", output);
    }

    [Fact]
    public void StartSignsInPlayReachesTheMapAndASecondStartFindsTheSaves()
    {
        var run = new GameRun();
        var first = run.Play("wait 60\ntap Play\nwait 10\n" + Shows + "quit\n");
        Assert.Contains("[playfab] LoginWithAndroidDeviceID ok", first);
        AssertFirstRunMap(first);

        // The lives timer goes on from the first run's 28 minutes (a new save would start at 29); the account has data.
        var second = run.Play("wait 5\ntap Play\nwait 10\nshow LivesMinutes\n");
        Assert.Contains("LivesMinutes: active=True text=\"28\"", second);
        Assert.DoesNotContain("[error] Error", second);
        Assert.Single(Regex.Matches(second, "GetTitleData")); // at sign-in, not again with each save
    }

    [Fact]
    public void OfflineStartReachesTheMapToo()
    {
        var output = new GameRun { Offline = true }.Play("wait 5\ntap Play\nwait 10\n" + Shows);
        Assert.Contains("[playfab] LoginWithAndroidDeviceID failed", output);
        AssertFirstRunMap(output);
    }
}
