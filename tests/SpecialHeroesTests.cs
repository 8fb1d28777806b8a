using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// The special heroes (lion, ringmaster, bearded lady) and a placed defender's life: upgrades, expiry.
public class SpecialHeroesTests
{
    // What each `show` printed: the object, active, its text, and the scale of areas and platforms.
    static string[] Shows(string output) => Regex.Matches(output, @"> show (\S+)\r?\n\S+: active=(\w+)([^\r\n]*)").Select(m =>
    {
        // Empty when the line has no text, and empty parts are dropped below.
        var text = Regex.Match(m.Groups[3].Value, "text=\"([^\"]*)\"").Groups[1].Value;
        var scale = Regex.Match(m.Groups[3].Value, @"scale=(\S+)").Groups[1].Value;
        // Scale is kept only for areas and platforms; the other objects compare without it.
        var sized = m.Groups[1].Value.Contains("Area") || m.Groups[1].Value.Contains("Platform");
        return string.Join(" ", new[] { m.Groups[1].Value, m.Groups[2].Value, text, sized ? scale : "" }.Where(s => s != ""));
    }).ToArray();

    [Fact]
    public void LionRingmasterAndBeardedLadyActAndDefendersUpgradeAndExpire()
    {
        // The deck: Elephant, Lion, Ringmaster, and in the fourth slot (five levels open) the Bearded Lady.
        var run = new GameRun().Save(Seen + ", \"Alert_Time_Tutorial\": 0, "
            + "\"lvls_Unlocked_ProgressMap\": 5, \"TheBeardedLadyCount\": 1, \"CardSlot1\": 2, \"CardSlot2\": 13, \"CardSlot3\": 10, \"CardSlot4\": 1");
        // The wait lets the defender's menu appear before its Upgrade button is tapped.
        const string upgrade = "tap TheElephant/Body\nwait 0.5\ntap Upgrade\n";
        // The drag coordinates are world positions; the waits place each drop between waves.
        var output = run.Play(ToMap + Stage(1) + "wait 10\n"
            // An elephant at the far end pays for a ringmaster after wave 1, then a lion waits by the path for wave 2.
            + "drag Card1 to 6 0.3\nwait 23\ndrag Card3 to -1 -3.5\nwait 6\ndrag Card2 to 1 2.8\nwait 1\n"
            + "show TheLion/TheLion\nshow Enemies/*#1\nshow Wallet\nwait 6\nshow TheLion/TheLion\nshow Enemies/*#1\nshow Wallet\n"
            + "drag Card1 to -6 -0.5\nwait 8\nshow TheRingmaster/TheRingmaster\nwait 12\nshow TheRingmaster/TheRingmaster\n"
            // Again: an elephant upgraded to its top, a bearded lady, two elephants beside her; the first one's time runs out.
            + "tap Replay\nwait 10\ndrag Card1 to -6 -0.5\nwait 1\nshow Defenders/*/Area#1\n" + upgrade + "show Defenders/*/Area#1\n"
            + upgrade + upgrade + "show Defenders/*/Area#1\nwait 13\ndrag Card4 to 1 1.8\nwait 4\ndrag Card1 to -3 2.2\nwait 2\n"
            + "drag Card1 to 3 -2.2\nwait 1\nshow Defenders/*/InLove#3\nshow Defenders/*/InLove#4\nshow Defenders/*/Area#3\n"
            + "show Defenders/*/Area#4\nwait 4\nshow Defenders/*/DesapearFeedBack#1\nshow Platform(Clone)#1\nwait 3\nshow Defenders/*#1\n"
            + "show Platform(Clone)#1\nwait 18\nshow Defenders/*#2\nshow Defenders/*#3\nshow Defenders/*/InLove#3\nshow Defenders/*/InLove#4\n"
            + "show Defenders/*/Area#3\nshow Defenders/*/Area#4\ndrag Card1 to -6 -0.5\nwait 1\nshow Platform(Clone)#1\n");
        // The whole list is compared in order, so every `show` above must keep its place.
        Assert.Equal(new[]
        {
            // The lion charges the first enemy of wave 2, kills it and is gone; the ringmaster's candy came in meanwhile.
            "TheLion/TheLion True", "Enemies/*#1 True", "Wallet True 5", "TheLion/TheLion False", "Enemies/*#1 False", "Wallet True 15",
            // The ringmaster stays its 30 seconds, then goes.
            "TheRingmaster/TheRingmaster True", "TheRingmaster/TheRingmaster False",
            // Each upgrade grows the area (the data's areas by level).
            "Defenders/*/Area#1 True 2.5", "Defenders/*/Area#1 True 2.75", "Defenders/*/Area#1 True 3.25",
            // In love beside the lady: the heart and a tenth more of everything.
            "Defenders/*/InLove#3 True", "Defenders/*/InLove#4 True", "Defenders/*/Area#3 True 2.75", "Defenders/*/Area#4 True 2.75",
            // The first elephant warns, goes after its 30 seconds and gives its platform back.
            "Defenders/*/DesapearFeedBack#1 True", "Platform(Clone)#1 True 0", "Defenders/*#1 False", "Platform(Clone)#1 True",
            // The lady is gone, her neighbours stay, out of love.
            "Defenders/*#2 False", "Defenders/*#3 True", "Defenders/*/InLove#3 False", "Defenders/*/InLove#4 False",
            "Defenders/*/Area#3 True 2.5", "Defenders/*/Area#4 True 2.5",
            // The freed platform takes a new defender.
            "Platform(Clone)#1 True 0",
        }, Shows(output));
        Assert.Equal(2, Regex.Matches(output, "generate 1").Count);
        // Checked over both plays, the replay included.
        Assert.DoesNotContain("NullReferenceException", output);
    }

    [Fact]
    public void KangarooTakesItsOwnAreaAndASecondRingmasterComesWhole()
    {
        // Stage 2 without its tutorials; the deck: Elephant, Kangaroo, Ringmaster. The first ringmaster goes after its
        // 30 seconds, a second one comes from the pool; then a kangaroo is dropped by the path.
        var run = new GameRun().Save(Seen + ", \"FastFoward_Tutorial\": 0, \"Alert_Defender_Tutorial\": 0, \"ComicTripLevelTwo\": 0, "
            + "\"lvls_Unlocked_ProgressMap\": 5, \"CardSlot1\": 2, \"CardSlot2\": 12, \"CardSlot3\": 10");
        // The ringmaster is dropped at the same point twice, about 30 s apart.
        var output = run.Play(ToMap + Stage(2) + "wait 8\ndrag Card3 to -1 -3.5\nwait 22\ndrag Card1 to 6 -0.5\nwait 9\n"
            + "drag Card3 to -1 -3.5\nwait 1\nshow TheRingmaster/TheRingmaster\nwait 5\ndrag Card2 to 1 0.5\nwait 0.5\nshow TheKangaroo/TheKangaroo/Area\n");
        // The trailing newline stops a longer value from matching.
        Assert.Contains("TheRingmaster: active=True Collecting=False\n", output);
        // The newline pins the scale to exactly 2.5.
        Assert.Contains("Area: active=True scale=2.5\n", output);
    }

    [Fact]
    public void TheBeardedLadysBoostFollowsHerOwnLevel()
    {
        // A Ringmaster upgraded to level 5 and a Bearded Lady at level 1: the elephant beside her gets her tenth.
        var run = new GameRun().Save(Seen + ", \"Alert_Time_Tutorial\": 0, \"lvls_Unlocked_ProgressMap\": 5, \"TheBeardedLadyCount\": 1, "
            + "\"TheRingmasterLvl\": 5, \"CardSlot1\": 2, \"CardSlot2\": 1");
        // Here the deck holds only the Elephant and the Bearded Lady.
        var output = run.Play(ToMap + Stage(1) + "wait 10\ndrag Card1 to -6 -0.5\nwait 14\ndrag Card2 to 1 1.8\nwait 4\n"
            + "drag Card1 to -3 2.2\nwait 1\nshow Defenders/*/Area#3\n");
        // 2.5 × 1.1 = 2.75: the level-1 area with her tenth, whatever the Ringmaster's level.
        Assert.Contains("Area: active=True scale=2.75\n", output);
    }
}
