using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

public class BoosterTests
{
    /// <summary>
    /// Heroes owned from the start with one copy each, so a shown copy adds to that 1.
    /// </summary>
    static readonly string[] StartingHeroes = { "TheElephant", "TheFireblower", "TheJuggler", "TheMagician", "TheMime" };

    // Cards shown: (sprite, copies, name) of each flipped card.
    static (string sprite, int copies, string name)[] Cards(string output) =>
        Regex.Matches(output, "Card\\(Clone\\): active=True text=\"X(\\d)\".* sprite=(\\w+)\n> show \\S+\nName: active=True text=\"(.*)\"")
            .Select(m => (m.Groups[2].Value, int.Parse(m.Groups[1].Value), m.Groups[3].Value)).ToArray();

    /// <summary>
    /// Takes the first match only, so callers pass the part of the output where the wanted dump
    /// comes first. A missing key makes int.Parse throw.
    /// </summary>
    static int Pref(string output, string key) => int.Parse(Regex.Match(output, "\"" + key + "\": (\\d+)").Groups[1].Value);

    [Fact]
    public void BoostersOpenForGemsLifeAndTimerAndAddTheShownCards()
    {
        // A new account (70 gems) whose player has seen the intro video and has two lives.
        var run = new GameRun().Save("\"FirstOneLive\": 0, \"LastLiveOnUnity\": 2, " + Seen);
        var output = run.Play(ToMap + "tap Envelopes\nwait 1\nshow BoosterTimer/Unlocked\n"
            + Open("BoosterGems") + "prefs\n" + Open("BoosterGems") + Open("BoosterGems")
            + "tap BoosterGems\nwait 1\nshow BoosterGems\nshow EnvelopeMessage\nshow GemsText\ntap CloseEnvelopeMessage\n"
            + Open("BoosterLives") + "show LivesCount\ntap CloseEnvelopes\nwait 1\n"
            + "tap Packs\nwait 1\ntap ClosePacks\nwait 1\ntap Packs\nwait 1\nshow BoosterSlot1/StatusText\ntap BoosterSlot1\nwait 1\n"
            + "show LivesCount\nshow BoosterCards\ntap ClosePacks\nwait 1\n"
            + "tap Settings\nwait 1\ntap ResetAccount\nwait 2\ntap Envelopes\nwait 1\nshow BoosterTimer/Unlocked\n"
            + Open("BoosterTimer") + "show BoosterTimer/Unlocked\nshow BoosterTimer/Hours\n");

        // The gems booster: the tutorial hand on the first swipe only; three cards; the shown copies and 20 gems saved.
        var first = output.Substring(0, output.IndexOf("> prefs"));
        // Starts at the first prefs dump, taken right after the first gems booster.
        var saved = output.Substring(first.Length);
        var cards = Cards(first);
        Assert.Equal(3, cards.Length);
        foreach (var hero in cards.Where(c => c.sprite != "gems").GroupBy(c => c.sprite))
            Assert.Equal((StartingHeroes.Contains(hero.Key) ? 1 : 0) + hero.Sum(c => c.copies), Pref(saved, hero.Key + "Count"));
        // The 70 starting gems minus the 20 the booster costs leave 50, plus any gem cards shown.
        Assert.Equal(50 + cards.Where(c => c.sprite == "gems").Sum(c => c.copies), Pref(saved, "Gems"));
        Assert.Equal(new[] { "True", "False", "False", "False", "False" },
            All(output, "SwipeHand: active=(\\w+)"));

        // Every hero card names the hero it adds, one already unlocked (stage 0 or 1).
        var all = Cards(output);
        foreach (var c in all.Where(c => c.sprite != "gems"))
        {
            // The name with its spaces removed matches the sprite in any case; for example, "The
            // Elephant" matches TheElephant.
            Assert.Equal(c.sprite, c.name.Replace(" ", ""), ignoreCase: true);
            Assert.Contains(c.sprite, StartingHeroes.Append("TheBeardedLady"));
        }

        // Ten gems or so left: the gems booster stays put and shows its envelope message.
        var gems = 10 + all.Take(9).Where(c => c.sprite == "gems").Sum(c => c.copies);
        Assert.Contains("GemsText: active=True text=\"" + gems + "\"", output);
        // The optional group allows the line with or without the Shake and Open flags.
        Assert.Matches("BoosterGems: active=True text=\"20\"( Shake=False Open=False)?\n> show EnvelopeMessage\nEnvelopeMessage: active=True", output);

        // A life for the lives booster, another for a Packs booster (one per tap, however often Packs was opened).
        Assert.Contains("LivesCount: active=True sprite=lives-1", output);
        // The slot reads Open before the tap, and afterwards the lives sprite drops from lives-1
        // to lives-0.
        Assert.Contains("StatusText: active=True text=\"Open\"\n> tap BoosterSlot1\n> wait 1\n> show LivesCount\nLivesCount: active=True sprite=lives-0\n> show BoosterCards\nBoosterCards: active=True", output);

        // The timer booster: locked on a new account, free once after a reset, then the hours left.
        Assert.Equal(new[] { "False", "True", "False" }, All(output, "Unlocked: active=(\\w+)"));
        // The hours left are the last thing shown before the app quits.
        Assert.Contains("Unlocked: active=False text=\"Free!\"\n> show BoosterTimer/Hours\nHours: active=True text=\"23:59\"\n[app] quit", output);
        // Five opened boosters of three cards each: three gem boosters, the lives booster and the
        // timer booster.
        Assert.Equal(15, all.Length);
    }
}
