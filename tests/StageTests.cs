using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// A stage played from the map: heroes dragged onto platforms for candies, enemies killed or carrying the
// babies off, the stage won (stars, next stage, golden candies, saved) or lost, then back to the map or replayed.
public class StageTests
{
    [Fact]
    public void HeroesOnPlatformsWinTheFirstStageAndOpenTheNext()
    {
        var run = new GameRun();
        var output = run.Save(Seen).Play(ToMap + Stage(1) + "wait 20\n"
            + "drag Card1 to Platform(Clone)#1\nwait 1\nshow Wallet\nwait 17\nshow Wallet\n"
            + "drag Card2 to Platform(Clone)#2\ndrag Slot1 to Platform(Clone)#3\ndrag Slot1 to Platform(Clone)#5\nshow Wallet\n"
            + "drag Card3 to Platform(Clone)#4\nwait 2\ndrag Slot3 to Platform(Clone)#5\nwait 1\nshow Wallet\n"
            + "wait 12\ntap AlertClose\nwait 30\nshow WinButtons\nshow Stars\ntap ToMap\nwait 8\nshow StagePlatform(Clone)#2\n");
        // 10 - Elephant; two kills bring 40; Fireblower, Juggler (the slot then cools down: a second drag is refused), Juggler, Mime.
        Assert.Equal(new[] { "0", "40", "20", "0" }, All(output, "Wallet: active=True text=\"(\\d+)\""));
        // The stage is won.
        Assert.Contains("WinButtons: active=True", output);
        // A win with three stars.
        Assert.Contains("Stars: active=True Stars=3", output);
        // Looked for only after returning to the map, so platform 2 shows as unlocked there.
        Assert.Contains("StagePlatform(Clone): active=True sprite=platform-unlock", output.Substring(output.IndexOf("> tap ToMap")));
        var prefs = run.Prefs();
        // Ten more than the 500 a lost stage leaves in the other test.
        Assert.Equal(510, (int)prefs["GoldenCandy"]);
        // The win opened the second stage.
        Assert.Equal(2, (int)prefs["lvls_Unlocked_ProgressMap"]);
        Assert.Equal(5, (int)prefs["lvl_ProgressMap0"]);
        var account = run.Account();
        // The account holds the same candies as the device.
        Assert.Equal(510, (int)account["VirtualCurrency"]["GC"]);
        // LevelProgress is a JSON string, so it is matched as text.
        Assert.Contains("\"levelsUnlocked\":2,\"babies\":[5,", (string)account["Data"]["LevelProgress"]);
    }

    [Fact]
    public void RefusedDragsPlaceNothingAndTheBabiesAreCarriedOff()
    {
        // The level-12 Elephant makes its card cost 32, more than the stage's 10 candies.
        var run = Started(Seen + ", \"lvls_Unlocked_ProgressMap\": 2, \"lvl_ProgressMap0\": 5, \"TheElephantLvl\": 12");
        // Stage 2 with 10 candies: the Magician's slot (15) and the level-12 Elephant's card (32) cannot pay; a card is
        // dropped away from every platform.
        var output = run.Play(ToMap + Stage(2) + "wait 8\n"
            + "drag Slot2 to Platform(Clone)#1\ndrag Card1 to Platform(Clone)#2\ndrag Card2 to 8 4\nwait 1\nwhere Slot2\nshow Card1/Cost\nwhere Card1\nwhere Card2\nshow Wallet\n"
            + "wait 45\nshow LoseButtons\ntap Replay\nwait 6\n");
        // The refused drags leave the slot and cards where they are and the wallet at 10.
        Assert.Contains("Slot2: at -7.0 -4.6\n> show Card1/Cost\nCost: active=True text=\"32\"\n> where Card1\nCard1: at 1.0 -4.4\n> where Card2\nCard2: at 2.7 -4.4\n> show Wallet\nWallet: active=True text=\"10\"", output);
        Assert.Contains("LoseButtons: active=True", output);
        // The first play and the replay each load the stage scene.
        Assert.Equal(2, Regex.Matches(output, "loaded BuyTowers").Count);
        // A lost stage opens no further stage.
        Assert.Equal(2, (int)run.Prefs()["lvls_Unlocked_ProgressMap"]);
        // A lost stage adds no golden candies.
        Assert.Equal(500, (int)run.Account()["VirtualCurrency"]["GC"]);
    }
}
