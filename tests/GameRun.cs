using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the Player, as a user starts it: its own copy of the game's and stand-ins' assemblies (fresh statics),
// a persistent data folder kept across the runs of one test, the actions given, and what it printed.
public sealed class GameRun
{
    /// <summary>
    /// One folder per GameRun; every Play and Save of this instance shares it.
    /// </summary>
    public readonly string DataFolder = Directory.CreateTempSubdirectory("program-test").FullName;
    public bool Offline, Paid; // PlayFab unreachable; the billing stand-in pays the test purchases

    // The actions from the start to the map: past the splash screen, Play, the preloader.
    public const string ToMap = "wait 5\ntap Play\nwait 8\n";
    // In a device save: the intro video seen (no comic, no first-stage video).
    public const string Seen = "\"initialVideo\": 1";

    // From the map, stage n: its platform, then play in the preview.
    public static string Stage(int n) => $"tap StagePlatform(Clone)#{n}\nwait 1\ntap PlayStage\n";

    // One opening in the envelopes window: tap the booster, swipe across it, flip the three cards, show them, Continue.
    public static string Open(string booster) => $"tap {booster}\nwait 1\nshow SwipeHand\ndrag SwipeLeft to SwipeRight\nwait 2\n"
        + string.Concat(Enumerable.Range(1, 3).Select(i => $"tap Cards/*#{i}\n")) + "wait 1\n"
        + string.Concat(Enumerable.Range(1, 3).Select(i => $"show Cards/*#{i}\nshow Cards/*/Name#{i}\n")) + "tap Continue\nwait 1\n";

    // Group 1 of each match in a run's output: the values of one `show` line each time it was shown.
    public static string[] All(string output, string pattern) => Regex.Matches(output, pattern).Select(m => m.Groups[1].Value).ToArray();

    // The device save and the PlayFab stand-in's one account, as the last run left them.
    string PrefsFile => Path.Combine(DataFolder, "PlayerPrefs.json");
    /// <summary>
    /// Throws if no run has written the device save yet.
    /// </summary>
    public JsonObject Prefs() => JsonNode.Parse(File.ReadAllText(PrefsFile)).AsObject();
    public JsonNode Account() => JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "playfab-accounts.json"))).AsObject().Single().Value;

    // The device save written anew with these keys ("\"key\": 1, ..."), or these keys set in the one there.
    public GameRun Save(string keys)
    {
        // `keys` is a bare JSON member list; the braces make it an object, and the old file is
        // replaced, not merged.
        File.WriteAllText(PrefsFile, "{" + keys + "}");
        return this;
    }

    public GameRun Set(string keys)
    {
        var prefs = Prefs();
        // Without DeepClone the parsed value would keep its parent and could not be put into
        // `prefs` (System.Text.Json allows one parent per node).
        foreach (var pair in JsonNode.Parse("{" + keys + "}").AsObject())
            prefs[pair.Key] = pair.Value.DeepClone();
        File.WriteAllText(PrefsFile, prefs.ToJsonString());
        return this;
    }

    // A device save and account as a first start to the splash screen leaves them, with these keys set.
    public static GameRun Started(string keys)
    {
        var run = new GameRun();
        // Five seconds reach the splash screen, enough for the save and account to exist before
        // Set reads them.
        run.Play("wait 5\n");
        return run.Set(keys);
    }

    sealed class Context : AssemblyLoadContext
    {
        /// <summary>
        /// Collectible, so `Unload` can drop the loaded assemblies after each run.
        /// </summary>
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            // Only these three load afresh in each context; returning null lets everything else,
            // the test framework included, come from the default context.
            return name.Name is "Player" or "Game" or "Stubs" ? LoadFromAssemblyPath(path) : null;
        }
    }

    // Runs the Player with these actions (one a line) and gives back what it printed.
    public string Play(string actions)
    {
        // Read by the Player, so it must be set before it runs; null removes the variable.
        Environment.SetEnvironmentVariable("PROGRAM_DATA", DataFolder);
        Environment.SetEnvironmentVariable("PLAYFAB_OFFLINE", Offline ? "1" : null);
        var context = new Context();
        var player = context.LoadFromAssemblyName(new AssemblyName("Player"));
        // Stubs is loaded into the same context, so this is the static field the Player's code
        // sees.
        if (Paid) context.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("UnityEngine.Purchasing.UnityPurchasing")
            .GetField("TestPurchasesPaid").SetValue(null, true);
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is process-wide, which is why parallel tests are disabled for the
        // assembly.
        Console.SetOut(output);
        try
        {
            // An exception inside the Player reaches the test wrapped in
            // TargetInvocationException.
            player.GetType("Player").GetMethod("Run").Invoke(null, new object[] { new StringReader(actions) });
        }
        finally
        {
            // Restored even when the run throws, so later tests print to the real console.
            Console.SetOut(console);
            context.Unload();
        }
        return output.ToString();
    }
}
