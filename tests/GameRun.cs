using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the Player, as a user starts it: its own copy of the game's and stand-ins' assemblies (fresh statics),
// a persistent data folder kept across the runs of one test, the actions given, and what it printed.
public sealed class GameRun
{
    public readonly string DataFolder = Directory.CreateTempSubdirectory("program-test").FullName;
    public bool Offline;
    Assembly stubs;

    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name is "Player" or "Game" or "Stubs" ? LoadFromAssemblyPath(path) : null;
        }
    }

    // Runs the Player with these actions (one a line) and gives back what it printed.
    public string Play(string actions, Action<Assembly> before = null)
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA", DataFolder);
        Environment.SetEnvironmentVariable("PLAYFAB_OFFLINE", Offline ? "1" : null);
        var context = new Context();
        var player = context.LoadFromAssemblyName(new AssemblyName("Player"));
        stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
        before?.Invoke(stubs);
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            player.GetType("Player").GetMethod("Run").Invoke(null, new object[] { new StringReader(actions) });
        }
        finally
        {
            Console.SetOut(console);
            context.Unload();
        }
        return output.ToString();
    }
}
