using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// The lives counter (one life every 30 minutes of game time, kept across restarts, spent by the lives
// booster) and the shop (golden candies for gems, packs through the billing stand-in, the video reward).
public class LivesShopTests
{
    // The counter's mm:ss at each "show LivesMinutes / show LivesSeconds" pair, in seconds.
    static int[] Counts(string output) => Regex.Matches(output, "LivesMinutes: active=True text=\"(\\d\\d)\"\\s+> show LivesSeconds\\s+LivesSeconds: active=True text=\"(\\d\\d)\"")
        .Select(m => int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value)).ToArray();

    [Fact]
    public void ALifeComesEveryThirtyMinutesTheCountGoesOnAfterARestartAndTheBoosterSpendsOne()
    {
        // No lives key in the save, so the first start shows its own default.
        var run = new GameRun().Save(Seen);
        var first = run.Play(ToMap + "show LivesCount\nshow LivesFull\nshow LivesMinutes\nshow LivesSeconds\nquit\n");
        // One life at the start.
        Assert.Contains("LivesCount: active=True sprite=lives-1", first);
        Assert.Contains("LivesFull: active=False", first);
        var t1 = Assert.Single(Counts(first));
        // 30:00 is 1800 s; the 13 s of waits before the show leave about 1787, inside the range.
        Assert.InRange(t1, 1780, 1799);

        var second = run.Play(ToMap + "show LivesMinutes\nshow LivesSeconds\nwait 1800\nshow LivesCount\nprefs\n"
            + "tap Envelopes\nwait 1\ntap BoosterLives\nwait 2\nshow LivesCount\n");
        // Started again from the time saved on quit, not from a fresh 30:00.
        Assert.InRange(Assert.Single(Counts(second)), t1 - 20, t1 - 10);
        // A full 30 minutes of game time adds exactly one life.
        Assert.Matches("wait 1800\\s+> show LivesCount\\s+LivesCount: active=True sprite=lives-2", second);
        // The saved life count after the wait.
        Assert.Contains("\"LastLiveOnUnity\": 2", second);
        // The lives booster takes the count from 2 back to 1.
        Assert.Matches("tap BoosterLives\\s+> wait 2\\s+> show LivesCount\\s+LivesCount: active=True sprite=lives-1", second);
    }

    [Fact]
    public void TheShopSellsCandiesForGemsAndPacksOnlyWhenPaidAndTheVideoGivesOneOfTheTab()
    {
        var run = new GameRun().Save(Seen);
        var unpaid = run.Play(ToMap + "tap Shop\nwait 2\nshow Candies400/PriceTag/Price\n"
            + string.Concat(Enumerable.Repeat("tap BuyCandiesWithGems\n", 7)) + "show NotEnoughGems\n"
            + "tap BuyCandiesWithGems\nshow NotEnoughGems\nshow GoldenCandiesText\nshow GemsText\n"
            + "tap Candies400\nwait 1\nshow GoldenCandiesText\nquit\nprefs\n");
        // The price text shows the pack's store price.
        Assert.Contains("Price: active=True text=\"$3.99\"", unpaid);
        // 70 gems buy 7 x 100 candies; the 8th try shows the message and moves nothing.
        Assert.Matches("NotEnoughGems: active=False[^>]*> tap BuyCandiesWithGems[^>]*> show NotEnoughGems\\s+NotEnoughGems: active=True", unpaid);
        // Seven purchases of 10 gems each spend all 70.
        Assert.Contains("GemsText: active=True text=\"0\"", unpaid);
        Assert.Contains("[billing] goldencandy400 declined", unpaid);
        Assert.DoesNotContain("GoldenCandiesText: active=True text=\"1600\"", unpaid);
        // 1200 is the starting 500 plus 7 × 100.
        Assert.Matches("\"Gems\": 0,\\s+\"GoldenCandy\": 1200,", unpaid);

        // Affects only the runs after this point; the data folder still holds the 1200 candies.
        run.Paid = true;
        var paid = run.Play(ToMap + "tap Shop\nwait 2\ntap Candies400\nwait 1\nshow GoldenCandiesText\n"
            + "tap ShopTabGems\ntap ShopVideo\nwait 1.5\nshow GemsText\ntap ShopTabLives\n"
            + string.Concat(Enumerable.Repeat("tap TicketButton\nwait 1.5\n", 3)) + "show LivesCount\nshow LivesFull\nquit\nprefs\n");
        Assert.Contains("[billing] goldencandy400 paid", paid);
        // 1600 is the saved 1200 plus the 400 pack.
        Assert.Contains("GoldenCandiesText: active=True text=\"1600\"", paid);
        // The video in the gems tab gave a single gem.
        Assert.Contains("GemsText: active=True text=\"1\"", paid);
        // Three videos in the lives tab: 1 + 3 lives, the counter full.
        Assert.Contains("LivesCount: active=True sprite=lives-4", paid);
        Assert.Contains("LivesFull: active=True", paid);
        Assert.Matches("\"Gems\": 1,\\s+\"GoldenCandy\": 1600,", paid);
        // The four lives are saved.
        Assert.Contains("\"LastLiveOnUnity\": 4", paid);
    }
}
