using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Job 2: at sign-in BackendChecker copies the side that has more (device save or PlayFab account) to the other; the
// settings menu's reset brings both back to the defaults.
public class AccountTests
{
    const string Accounts = "playfab-accounts.json", Prefs = "PlayerPrefs.json";

    static JsonNode Read(GameRun run, string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataFolder, file)));
    static void Write(GameRun run, string file, JsonNode json) => File.WriteAllText(Path.Combine(run.DataFolder, file), json.ToJsonString());
    static JsonNode Account(GameRun run) => Read(run, Accounts).AsObject().Single().Value;
    static JsonNode Data(JsonNode account, string key) => JsonNode.Parse((string)account["Data"][key]);
    static JsonNode Lion(JsonNode cards) => cards["cards"].AsArray().Single(c => (string)c["name"] == "TheLion");

    [Fact]
    public void AccountWithMoreGivesItsProgressBackToAClearedDevice()
    {
        var run = new GameRun();
        run.Play("wait 5\n");
        var accounts = Read(run, Accounts);
        var account = accounts.AsObject().Single().Value;
        account["VirtualCurrency"]["GC"] = 900;
        var cards = Data(account, "Cards");
        (Lion(cards)["level"], Lion(cards)["amount"]) = (2, 3);
        account["Data"]["Cards"] = cards.ToJsonString();
        var levels = Data(account, "LevelProgress");
        levels["levelProgressDatas"][0]["levelsUnlocked"] = 3;
        account["Data"]["LevelProgress"] = levels.ToJsonString();
        Write(run, Accounts, accounts);
        File.Delete(Path.Combine(run.DataFolder, Prefs));

        var output = run.Play("wait 5\ntap Play\nwait 10\nshow GoldenCandiesText\nprefs\n");
        Assert.Contains("GoldenCandiesText: active=True text=\"900\"", output);
        Assert.Matches("\"TheLionCount\": 3,\\s+\"TheLionLvl\": 2", output);
        Assert.Contains("\"lvls_Unlocked_ProgressMap\": 3", output);
    }

    [Fact]
    public void DeviceWithMoreCardsPushesThemAndItsCurrencyUp()
    {
        var run = new GameRun();
        run.Play("wait 5\n");
        var prefs = Read(run, Prefs);
        prefs["TheLionCount"] = 3;
        prefs["GoldenCandy"] = 900;
        Write(run, Prefs, prefs);

        run.Play("wait 5\n");
        var account = Account(run);
        Assert.Equal(3, (int)Lion(Data(account, "Cards"))["amount"]);
        Assert.Equal(900, (int)account["VirtualCurrency"]["GC"]);
        Assert.Equal(900, (int)Read(run, Prefs)["GoldenCandy"]);
    }

    [Fact]
    public void ResetBringsAccountAndDeviceBackToTheDefaults()
    {
        var run = new GameRun();
        Write(run, Prefs, new JsonObject { ["TheLionCount"] = 3, ["GoldenCandy"] = 900, ["lvls_Unlocked_ProgressMap"] = 2 });
        run.Play("wait 5\ntap Play\nwait 10\ntap Settings\nwait 1\ntap ResetAccount\nwait 2\n");

        var account = Account(run);
        Assert.Equal(0, (int)Lion(Data(account, "Cards"))["amount"]);
        Assert.Equal(500, (int)account["VirtualCurrency"]["GC"]);
        Assert.Equal(1, (int)Data(account, "LevelProgress")["levelProgressDatas"][0]["levelsUnlocked"]);
        var prefs = Read(run, Prefs);
        Assert.Equal((0, 500, 1), ((int)prefs["TheLionCount"], (int)prefs["GoldenCandy"], (int)prefs["lvls_Unlocked_ProgressMap"]));
    }
}
