using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// An interstitial every two or three closes of the win/lose screen, the video envelope's rewarded ad, no-ads,
// and the analytics events.
public class AdsAnalyticsTests
{
    // Stage 2 with no hero is lost; the lose screen is closed with the given button.
    static string Lose(string close) => Stage(2) + "wait 50\ntap " + close + "\nwait 8\n";

    /// <summary>
    /// Extra keys are appended after the level data, so a non-empty argument must start with a
    /// comma.
    /// </summary>
    static GameRun NewSave(string keys) => new GameRun().Save(Seen + ", \"lvls_Unlocked_ProgressMap\": 2, \"lvl_ProgressMap0\": 3" + keys);

    [Fact]
    public void AnInterstitialComesEveryTwoOrThreeClosesTheVideoEnvelopeOpensAndEventsAreSent()
    {
        // Two Mime copies allow the deck upgrade that sends MostUpgradedCards, and one video
        // envelope is there to be spent (0 afterwards).
        var run = NewSave(", \"TheMimeCount\": 2, \"Admob_EnvelopeCount\": 1");
        // Three lost stages closed with ToMap give the three closes the interstitial rule is
        // checked against.
        var output = run.Play(ToMap + "tap Deck\nwait 1\ntap TheMime\ntap TheMime/Upgrade\nwait 1\ntap CloseDeck\nwait 1\n"
            + string.Concat(Enumerable.Repeat(Lose("ToMap"), 3)) + "tap Envelopes\nwait 1\ntap WatchVideo\nwait 2\nshow BoosterReward\nprefs\n");
        Assert.Contains("[analytics] design Cards:MostUpgradedCards:TheMime", output);
        // The video envelope: the ad's reward spends it and brings the envelope to the centre, ready to open.
        Assert.Matches("tap WatchVideo\\s+\\[ads\\] rewarded shown(.|\\n)*\\[ads\\] rewarded reward earned(.|\\n)*BoosterReward: active=True.*Shake=True", output);
        Assert.Contains("\"Admob_EnvelopeCount\": 0", output);
        // Each stage start sends the level progression (level, currencies) and the cards in use.
        Assert.Equal(3, Regex.Matches(output, "tap PlayStage\\s+\\[analytics\\] design Level Progression:Gems:level2 = 70\\s+"
            + "\\[analytics\\] design Level Progression:GoldenCandies:level2 = \\d+\\s+\\[analytics\\] design Level Progression:Level:level2\\s+"
            + "\\[analytics\\] design Cards:MostUsedCards:TheElephant").Count);
        // Not on the first close; on the second or third, the ad opens and closes before the map comes back.
        var closes = output.Split("> tap ToMap");
        Assert.DoesNotContain("[ads] interstitial", closes[1]);
        // Exactly one interstitial across the three closes.
        Assert.Single(Regex.Matches(output, "\\[ads\\] interstitial shown"));
        Assert.Matches("^\\s+\\[ads\\] interstitial shown\\s+> wait 8\\s+\\[ads\\] interstitial closed[^>]*\\[scene\\] loaded ProgressMap",
            closes.Skip(2).First(c => c.Contains("[ads]")));
    }

    [Fact]
    public void TheNoAdsPackStopsInterstitials()
    {
        var run = NewSave("");
        // The purchase is expected to go through, as the billing line checked below shows.
        run.Paid = true;
        var output = run.Play(ToMap + "tap Shop\nwait 2\ntap ShopTabGems\nwait 1\ntap NoAds\nwait 1\nshow NoAds\ntap CloseShop\nwait 1\n"
            + Stage(2) + "wait 50\ntap Replay\nwait 55\ntap Replay\nwait 55\ntap ToMap\nwait 8\nprefs\n");
        Assert.Contains("[billing] nomoreads paid", output);
        Assert.Contains("NoAds: active=False", output);
        // Three losses closed (two replays, then the map) and not one interstitial.
        Assert.Equal(3, Regex.Matches(output, "\\[scene\\] loaded BuyTowers").Count);
        // The map is the last scene loaded before prefs, so no ad followed the final close.
        Assert.EndsWith("[scene] loaded ProgressMap", output.Split("> prefs")[0].Trim());
        Assert.DoesNotContain("[ads] interstitial", output);
        // The no-ads purchase is kept on the device as NO_ADS = 1.
        Assert.Contains("\"NO_ADS\": 1", output);
    }
}
