using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static GameRun;

// The deck window (cards, slots by progress, deck saved and dealt in the stage) and card upgrades.
public class DeckTests
{
    /// <summary>
    /// The one-second wait lets the deck window open before anything in it is shown or tapped.
    /// </summary>
    const string ToDeck = ToMap + "tap Deck\nwait 1\n";

    [Fact]
    public async Task DeckIsEditedSavedAndDealtInTheStage()
    {
        var run = new GameRun();
        var output = run.Save(Seen + ", \"TheMagicianLvl\": 12").Play(ToDeck + string.Concat(Enumerable.Range(1, 14).Select(n => "show DeckCards/*#" + n + "\n"))
            + "show TheLion/UnlockLevel\nshow Slot4/Lock\n"
            + "tap Slot3\ntap Slot3/Remove\ntap TheMime\ntap TheMime/Use\nwait 1\nshow Slot3/Name\n"
            + "tap TheMagician\ntap Slot2\nshow TheMagician/Use\ntap TheMagician\ntap TheMagician/Use\nshow Replace3\nshow Replace4\ntap Replace1\nshow Slot1/Name\nshow Slot1/Level\nshow TheElephant\n"
            + "tap CloseDeck\n" + Stage(1) + "wait 10\nprefs\nshow Card1/Name\nshow Card1/Cost\nshow Card2/Name\nshow Card3/Name\n");
        // Owned cards first (the three dealt ones hidden), then the others by the level that unlocks them.
        var names = Regex.Matches(output, @"> show DeckCards/\*#\d+\n(\w+): active=(\w+)").Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value);
        // The order is checked exactly: the first three are the dealt cards, inactive in the list.
        Assert.Equal(new[] { "TheElephant=False", "TheFireblower=False", "TheJuggler=False", "TheMagician=True", "TheMime=True",
            "TheBeardedLady=True", "TheMonkey=True", "TheOldStrongman=True", "TheRingmaster=True", "TheFortuneTeller=True",
            "TheLion=True", "TheKangaroo=True", "TheBear=True", "TheContortionist=True" }, names);
        // The Lion's lock gives the level that unlocks it as text.
        Assert.Contains("UnlockLevel: active=True text=\"4\"", output);
        // With the default progress, the fourth deck slot is still locked.
        Assert.Contains("Lock: active=True", output);
        // A freed slot takes the card; with the three open slots full, the card asks which one to replace.
        Assert.Matches("show Slot3/Name\\s+Name: active=True text=\"The Mime\"", output);
        // A deck slot tapped deselects the chosen card.
        Assert.Matches("show TheMagician/Use\\s+Use: active=False", output);
        // Only three replace buttons exist while three slots are open, so Replace4 stays hidden.
        Assert.Matches("Replace3: active=True\\s+> show Replace4\\s+Replace4: active=False", output);
        // Replace1 put the Magician in the first slot, and the Elephant it pushed out is back in
        // the list.
        Assert.Matches("show Slot1/Name\\s+Name: active=True text=\"The Magician\"\\s+> show Slot1/Level\\s+Level: active=True text=\"12\"\\s+> show TheElephant\\s+TheElephant: active=True", output);
        // Saved when the map is left (empty slots as none), and the stage deals it.
        Assert.Matches("\"CardSlot1\": 6,\\s+\"CardSlot2\": 3,\\s+\"CardSlot3\": 7,\\s+\"CardSlot4\": 0,\\s+\"CardSlot5\": 0", output);
        // The dealt card's cost is the level-12 Magician's, not the level-1 one.
        Assert.Matches("Card1/Name\\s+Name: active=True text=\"The Magician\"\\s+> show Card1/Cost\\s+Cost: active=True text=\"37\"\\s+> show Card2/Name\\s+Name: active=True text=\"The Fire Blower\"\\s+"
            + "> show Card3/Name\\s+Name: active=True text=\"The Mime\"", output);
        Assert.DoesNotContain("[exception]", output);

        // Five unlocked levels open the fourth slot: the default deck fills it and a fifth card asks among four.
        run.Offline = true;
        // Save rewrites the whole device save, so the level-12 Magician and the deck chosen above
        // are gone here.
        var five = run.Save(Seen + ", \"lvls_Unlocked_ProgressMap\": 5").Play(ToDeck + "show Slot4/Lock\nshow Slot4/Name\nshow Slot5/Lock\n"
            + "tap TheMime\ntap TheMime/Use\nshow Replace4\nshow Replace5\n");
        // The opened fourth slot is filled with no deck edit, while the fifth stays locked.
        Assert.Matches("Lock: active=False\\s+> show Slot4/Name\\s+Name: active=True text=\"The Magician\"\\s+> show Slot5/Lock\\s+Lock: active=True", five);
        // Four replace buttons now, the fifth hidden.
        Assert.Matches("Replace4: active=True\\s+> show Replace5\\s+Replace5: active=False", five);

        // Two starting cards never had: the free slots find no spare card, and the stage deals the three.
        var few = await Task.Run(() => run.Save(Seen + ", \"TheMimeCount\": 0, \"TheMagicianCount\": 0").Play(ToMap + Stage(1) + "wait 10\nshow Card3/Name\n"))
            .WaitAsync(TimeSpan.FromMinutes(2));
        // Offline is still set from the run above, and the data folder is the same.
        Assert.Matches("Card3/Name\\s+Name: active=True text=\"The Juggler\"", few);
    }

    [Fact]
    public void UpgradeSpendsCopiesAndCandiesOnDeviceAndAccount()
    {
        // Each Play starts from whatever the previous one left in this instance's data folder.
        var run = new GameRun();
        // Two copies are exactly what a level-1 upgrade needs here, shown as "2 / 2".
        var first = run.Save(Seen + ", \"TheMimeCount\": 2").Play(ToDeck + "show TheMime/Progress/Copies\nshow Deck/Circle\n"
            + "tap TheMime\nshow TheMime/Upgrade/Cost\ntap TheMime/Upgrade\nwait 1\nshow TheMime/Upgrade/Cost\nshow TheMime/Level\nshow TheMime/Progress/Copies\n"
            + "show GoldenCandiesText\nshow FirstUpgradeTutorial\nshow Deck/Circle\nprefs\n");
        Assert.Matches("Copies: active=True text=\"2 / 2\"\\s+> show Deck/Circle\\s+Circle: active=True", first);
        // The first upgrade costs 50 candies.
        Assert.Contains("Cost: active=True text=\"50\"", first);
        // 450 is the starting 500 less the 50 paid; the next level asks 150 candies and 4 copies.
        Assert.Matches("Cost: active=True text=\"150\"\\s+> show TheMime/Level\\s+Level: active=True text=\"2\"\\s+> show TheMime/Progress/Copies\\s+Copies: active=True text=\"0 / 4\"\\s+"
            + "> show GoldenCandiesText\\s+GoldenCandiesText: active=True text=\"450\"\\s+> show FirstUpgradeTutorial\\s+FirstUpgradeTutorial: active=True"
            + "\\s+> show Deck/Circle\\s+Circle: active=False", first);
        // `(.|\n)*` skips the other keys printed between the candies and the card's keys.
        Assert.Matches("\"GoldenCandy\": 450,(.|\\n)*\"TheMimeCount\": 0,\\s+\"TheMimeLvl\": 2", first);

        // The account kept it too.
        Assert.Equal(450, (int)run.Account()["VirtualCurrency"]["GC"]);
        // The account's Cards value is a JSON string, so it is matched as text.
        Assert.Contains("{\"name\":\"TheMime\",\"level\":2,\"amount\":0}", (string)run.Account()["Data"]["Cards"]);

        // A deck slot upgrades its card too; then 10 candies are not enough: the panel shows and nothing changes.
        run.Offline = true;
        // 60 candies cover the Elephant's 50 and leave 10, short of the Mime's cost.
        var third = run.Save(Seen + ", \"TheElephantCount\": 2, \"TheMimeCount\": 2, \"GoldenCandy\": 60").Play(ToDeck + "tap Slot1\ntap Slot1/Upgrade\n"
            + "show Slot1/Level\ntap TheMime\ntap TheMime/Upgrade\nshow NotEnoughCandies\nshow TheMime/Level\nshow TheMime/Progress/Copies\nprefs\n");
        Assert.Contains("Level: active=True text=\"2\"", third);
        Assert.Matches("NotEnoughCandies: active=True\\s+> show TheMime/Level\\s+Level: active=True text=\"1\"\\s+> show TheMime/Progress/Copies\\s+Copies: active=True text=\"2 / 2\"", third);
        // No TheMimeLvl key follows TheMimeCount, so the refused upgrade saved no level.
        Assert.Matches("\"GoldenCandy\": 10,(.|\\n)*\"TheElephantCount\": 0,\\s+\"TheElephantLvl\": 2,\\s+\"TheMimeCount\": 2,\\s+\"initialVideo\"", third);

        // Upgraded to level 12 with copies to spare, the card's upgrade button stops.
        var top = run.Save(Seen + ", \"TheMimeLvl\": 11, \"TheMimeCount\": 7000").Play(ToDeck + "tap TheMime\ntap TheMime/Upgrade\ntap TheMime/Upgrade\nshow TheMime/Level\nshow NotEnoughCandies\n");
        // Two taps from level 11: the first reaches 12, and the second changes nothing without the
        // not-enough-candies panel.
        Assert.Matches("Level: active=True text=\"12\"\\s+> show NotEnoughCandies\\s+NotEnoughCandies: active=False", top);
    }
}
