/*
 * Each test sets up a device save or a stored PlayFab account, runs the game from a script of
 * commands, and then checks the printed output and the account and prefs JSON read back
 * afterwards. The first test edits the account after a short run, writes it back to
 * playfab-accounts.json and deletes PlayerPrefs.json, so the next run starts with an empty device.
 * The second test starts with more on the device. The third presses the settings reset, and every
 * value it checks starts above the default.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static GameRun;

// At sign-in BackendChecker copies the side that has more (device save or PlayFab account) to the other; the
// settings menu's reset brings both back to the defaults.
public class AccountTests
{
    /// <summary>
    /// Account data values are JSON text stored inside strings, so each read parses that string
    /// into a separate node; edits to that node reach the account only when it is serialised back
    /// into the string.
    /// </summary>
    static JsonNode Data(JsonNode account, string key) => JsonNode.Parse((string)account["Data"][key]);
    /// <summary>
    /// Single throws, and so fails the test, if the cards array holds no TheLion entry or more than
    /// one.
    /// </summary>
    static JsonNode Lion(JsonNode cards) => cards["cards"].AsArray().Single(c => (string)c["name"] == "TheLion");

    [Fact]
    public void AccountWithMoreGivesItsProgressBackToAClearedDevice()
    {
        var run = new GameRun();
        // A short first run comes before the account is read, and the test then edits that
        // account.
        run.Play("wait 5\n");
        var account = run.Account();
        account["VirtualCurrency"]["GC"] = 900;
        var cards = Data(account, "Cards");
        (Lion(cards)["level"], Lion(cards)["amount"]) = (2, 3);
        account["Data"]["Cards"] = cards.ToJsonString();
        var levels = Data(account, "LevelProgress");
        // Three unlocked levels on the first map entry are expected back on the device as
        // lvls_Unlocked_ProgressMap 3.
        levels["levelProgressDatas"][0]["levelsUnlocked"] = 3;
        levels["levelProgressDatas"].AsArray().RemoveAt(1); // level data that holds the first map only
        account["Data"]["LevelProgress"] = levels.ToJsonString();
        // Writing the edited account back and deleting the device prefs leaves the account holding
        // more than the device, so the next sign-in should copy it down.
        File.WriteAllText(Path.Combine(run.DataFolder, "playfab-accounts.json"), account.Root.ToJsonString());
        File.Delete(Path.Combine(run.DataFolder, "PlayerPrefs.json"));

        // The 900 candies set on the account must appear as the GoldenCandiesText value, and the
        // prefs dump must carry the card and level keys.
        var output = run.Play(ToMap + "show GoldenCandiesText\nprefs\n");
        Assert.Contains("GoldenCandiesText: active=True text=\"900\"", output);
        // \s+ lets any spaces or line breaks fall between the two keys, but TheLionCount must
        // still come before TheLionLvl.
        Assert.Matches("\"TheLionCount\": 3,\\s+\"TheLionLvl\": 2", output);
        Assert.Contains("\"lvls_Unlocked_ProgressMap\": 3", output);
        Assert.Contains("\"lvls_Unlocked_HalloweenMap\": 1", output);
        Assert.DoesNotContain("[exception]", output);
        // The starting heroes stay owned after the account's cards are copied down.
        var prefs = run.Prefs();
        // The check wants exactly 1 for each hero, so a copy that drops a hero or adds an extra
        // one both fail.
        Assert.All(new[] { "TheElephant", "TheFireblower", "TheJuggler", "TheMagician", "TheMime" }, card => Assert.Equal(1, (int)prefs[card + "Count"]));
    }

    [Fact]
    public void DeviceWithMoreCardsPushesThemAndItsCurrencyUp()
    {
        // The device save here holds 3 TheLion and 900 golden candies, which is more than a new
        // account holds.
        var run = Started("\"TheLionCount\": 3, \"GoldenCandy\": 900");
        run.Play("wait 5\n");
        var account = run.Account();
        // The account must now show the device's values, and the device must still have its 900
        // candies, so the copy went up and did not overwrite the device.
        Assert.Equal(3, (int)Lion(Data(account, "Cards"))["amount"]);
        Assert.Equal(900, (int)account["VirtualCurrency"]["GC"]);
        Assert.Equal(900, (int)run.Prefs()["GoldenCandy"]);
    }

    [Fact]
    public void ResetBringsAccountAndDeviceBackToTheDefaults()
    {
        // The save starts above the defaults so that each value checked after the reset shows a
        // change: TheLion 3 to 0, candies 900 to 500, and map levels 2 to 1.
        var run = new GameRun().Save("\"TheLionCount\": 3, \"GoldenCandy\": 900, \"lvls_Unlocked_ProgressMap\": 2");
        var output = run.Play(ToMap + "tap Settings\nwait 1\ntap ResetAccount\nwait 2\nshow GoldenCandiesText\nshow GemsText\n");
        // A single regex requires the gems line to follow the candies line, with only whitespace
        // and the echoed show command between them.
        Assert.Matches("GoldenCandiesText: active=True text=\"500\"\\s+> show GemsText\\s+GemsText: active=True text=\"70\"", output);

        var account = run.Account();
        Assert.Equal(0, (int)Lion(Data(account, "Cards"))["amount"]);
        Assert.Equal(500, (int)account["VirtualCurrency"]["GC"]);
        Assert.Equal(1, (int)Data(account, "LevelProgress")["levelProgressDatas"][0]["levelsUnlocked"]);
        var prefs = run.Prefs();
        // The tuple compares all three prefs in one assertion, so a failure reports all three
        // values together.
        Assert.Equal((0, 500, 1), ((int)prefs["TheLionCount"], (int)prefs["GoldenCandy"], (int)prefs["lvls_Unlocked_ProgressMap"]));
    }
}
