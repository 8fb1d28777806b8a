using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Job 8: a stage played from the map: heroes dragged onto platforms for candies, enemies killed or carrying the
// babies off, the stage won (stars, next stage, golden candies, saved) or lost, then back to the map or replayed.
public class StageTests
{
    static JsonNode Prefs(GameRun run) => JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataFolder, "PlayerPrefs.json")));
    static JsonNode Account(GameRun run) => JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataFolder, "playfab-accounts.json"))).AsObject().First().Value;

    [Fact]
    public void HeroesOnPlatformsWinTheFirstStageAndOpenTheNext()
    {
        var run = new GameRun();
        var output = run.Play("wait 5\ntap Play\nwait 10\ntap StagePlatform(Clone)\nwait 1\ntap PlayStage\nwait 20\n"
            + "drag Card1 to Platform(Clone)#1\nwait 1\nshow Wallet\nwait 17\nshow Wallet\n"
            + "drag Card2 to Platform(Clone)#2\ndrag Slot1 to Platform(Clone)#3\ndrag Slot1 to Platform(Clone)#5\nshow Wallet\n"
            + "drag Card3 to Platform(Clone)#4\nwait 2\ndrag Slot3 to Platform(Clone)#5\nwait 1\nshow Wallet\n"
            + "wait 12\ntap AlertClose\nwait 30\nshow WinButtons\nshow Stars\ntap ToMap\nwait 8\nshow StagePlatform(Clone)#2\n");
        // 10 - Elephant; two kills bring 40; Fireblower, Juggler (the slot then cools down: a second drag is refused), Juggler, Mime.
        Assert.Equal(new[] { "0", "40", "20", "0" }, Regex.Matches(output, "Wallet: active=True text=\"(\\d+)\"").Select(m => m.Groups[1].Value));
        Assert.Contains("WinButtons: active=True", output);
        Assert.Contains("Stars: active=True Stars=3", output);
        Assert.Contains("StagePlatform(Clone): active=True sprite=platform-unlock", output.Substring(output.IndexOf("> tap ToMap")));
        var prefs = Prefs(run);
        Assert.Equal(510, (int)prefs["GoldenCandy"]);
        Assert.Equal(2, (int)prefs["lvls_Unlocked_ProgressMap"]);
        Assert.Equal(5, (int)prefs["lvl_ProgressMap0"]);
        var account = Account(run);
        Assert.Equal(510, (int)account["VirtualCurrency"]["GC"]);
        Assert.Contains("\"levelsUnlocked\":2,\"babies\":[5,", (string)account["Data"]["LevelProgress"]);
    }

    [Fact]
    public void RefusedDragsPlaceNothingAndTheBabiesAreCarriedOff()
    {
        var run = new GameRun();
        run.Play("wait 2\nquit\n");
        var file = Path.Combine(run.DataFolder, "PlayerPrefs.json");
        var saved = Prefs(run).AsObject();
        saved["initialVideo"] = 1; saved["lvls_Unlocked_ProgressMap"] = 2; saved["lvl_ProgressMap0"] = 5;
        File.WriteAllText(file, saved.ToJsonString());
        // Stage 2 with 10 candies: the Magician's slot (15) cannot pay; a card is dropped away from every platform.
        var output = run.Play("wait 2\ntap Play\nwait 7\ntap StagePlatform(Clone)#2\nwait 1\ntap PlayStage\nwait 8\n"
            + "drag Slot2 to Platform(Clone)#1\ndrag Card1 to 8 4\nwait 1\nwhere Slot2\nwhere Card1\nshow Wallet\n"
            + "wait 45\nshow LoseButtons\ntap Replay\nwait 6\n");
        Assert.Contains("Slot2: at -7.0 -4.6\n> where Card1\nCard1: at 1.0 -4.4\n> show Wallet\nWallet: active=True text=\"10\"", output);
        Assert.Contains("LoseButtons: active=True", output);
        Assert.Equal(2, Regex.Matches(output, "loaded BuyTowers").Count);
        Assert.Equal(2, (int)Prefs(run)["lvls_Unlocked_ProgressMap"]);
        Assert.Equal(500, (int)Account(run)["VirtualCurrency"]["GC"]);
    }
}
