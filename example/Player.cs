// The Player: the host's part of the game (Unity's editor and runtime) that no script calls. It registers the
// scenes and prefabs, built in code as the editor would have them, loads SplashPreloader, runs frames and reads the
// user's actions, one per line, from a file or standard input (README: "The Player").
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Actions come from the file named by the first argument, else from standard input. The reader
    /// is disposed after the run, and the exit code is 0 even when actions failed.
    /// </summary>
    public static int Main(string[] args)
    {
        using (var reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            Run(reader);
        return 0;
    }

    public static void Run(TextReader actions)
    {
        // Scenes must be registered before SplashPreloader is loaded by name. The host then runs
        // for 1, as "wait 1" would, before the first action is read.
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("SplashPreloader");
        Host.Run(1f);
        string line;
        while ((line = actions.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped. Every other line is echoed with
            // "> " so the output shows which action printed what follows.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // A failing action, such as an unknown object or bad number, is logged and the loop
            // goes on with the next line.
            try { Do(line); }
            catch (Exception e) { Debug.LogException(e); }
        }
        // Quit runs at the end of input even if a "quit" action already ran.
        Host.ApplicationQuit();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale; text that is not a number
    /// throws.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Do(string line)
    {
        // Only the first space splits, so the rest may hold spaces: "tap Hero TheMime" gives "tap"
        // and "Hero TheMime".
        var words = line.Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait": Host.Run(Number(rest)); break;
            case "tap": Tap(Find(rest)); break;
            case "drag":
                var parts = rest.Split(" to ");
                var target = parts[1].Split(' ');
                // The target is a point only if it is exactly two words and the first parses as a
                // float: "drag Defender to 2.5 -1" goes to (2.5, -1, 0). Otherwise the target is
                // an object path, and its position is used.
                Vector3 to = target.Length == 2 && float.TryParse(target[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                    ? new Vector3(Number(target[0]), Number(target[1])) : Find(parts[1]).transform.position;
                Drag(Find(parts[0]), to);
                break;
            case "show": Show(Find(rest)); break;
            case "where": var at = Find(rest).transform.position; Console.WriteLine(rest + ": at " + at.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + at.y.ToString("0.0", CultureInfo.InvariantCulture)); break;
            case "prefs": Console.WriteLine(PlayerPrefsFile()); break;
            // The name must match a KeyCode member as written, and one frame runs so the press is
            // seen.
            case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Host.Frame(); break;
            case "quit": Host.ApplicationQuit(); break;
            default: Console.WriteLine("unknown action: " + line); break;
        }
    }

    // An object by its name, or by a path of names "Parent/Child"; an active one first; "name#n" is the n-th of that name; "*" is any name.
    public static GameObject Find(string path)
    {
        var nth = path.Split('#');
        var names = nth[0].Split('/');
        // "Stars/Star 2#2" takes objects named "Star 2" whose parent is "Stars", at any depth
        // below the root. Without #, active matches sort before inactive ones and ties keep
        // Host.Objects order. With #n, activity is ignored and the n-th match counts from 1; n of
        // 0 or less acts as 1.
        var found = Host.Objects.Where(g => g != null && Named(g, names[names.Length - 1]) && Matches(g.transform.parent, names, names.Length - 2))
            .OrderBy(g => nth.Length > 1 || g.activeInHierarchy ? 0 : 1).Skip(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0).FirstOrDefault();
        // No match, or n past the count, throws.
        if (found == null) throw new ArgumentException("no object " + path);
        return found;
    }

    static bool Matches(Transform parent, string[] names, int i)
    {
        if (i < 0) return true;
        // The names are checked against parents from the nearest upward. Reaching the top before
        // the names run out fails.
        return parent != null && Named(parent.gameObject, names[i]) && Matches(parent.parent, names, i - 1);
    }

    static bool Named(GameObject go, string name) => name == "*" || go.name == name;

    static Vector2 ScreenOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    public static void Tap(GameObject go)
    {
        // An inactive object only prints a message, and no frame runs.
        if (!go.activeInHierarchy)
        {
            Console.WriteLine(go.name + " is not active");
            return;
        }
        var button = go.GetComponent<Button>();
        if (button != null)
        {
            // Buttons and toggles are driven directly, not through pointer events. A
            // non-interactable one is left unchanged, but a frame still runs.
            if (button.interactable) button.onClick.Invoke();
            Host.Frame();
            return;
        }
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            if (toggle.interactable) toggle.isOn = !toggle.isOn;
            Host.Frame();
            return;
        }
        // Any other object gets a press at its screen point, one frame, then a release that runs
        // another frame.
        var at = ScreenOf(go.transform.position);
        Press(go, at);
        Host.Frame();
        Release(go, at);
    }

    // The event system's part: a press on a UI object reaches its pointer handlers, and Lean Touch sees the GUI in use.
    static void Press(GameObject go, Vector2 at)
    {
        // GuiInUse is true only under a Canvas, and it is cleared in Release after that frame.
        Lean.LeanTouch.GuiInUse = go.GetComponentInParent<Canvas>() != null;
        Host.PointerDown(at);
        // Only handlers on the object itself are called, each with new event data that holds just
        // the position.
        foreach (var handler in go.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData { position = at });
    }

    static void Release(GameObject go, Vector2 at)
    {
        Host.PointerUp(at);
        foreach (var handler in go.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData { position = at });
        Host.Frame();
        Lean.LeanTouch.GuiInUse = false;
    }

    public static void Drag(GameObject go, Vector3 to)
    {
        // Both ends are converted once, so camera moves during the drag don't bend the path.
        var from = ScreenOf(go.transform.position);
        var end = ScreenOf(to);
        Press(go, from);
        Host.Frame();
        // There are ten steps, each followed by a frame; i = 5 puts the pointer halfway.
        for (int i = 1; i <= 10; i++)
        {
            Host.PointerMove(Vector2.Lerp(from, end, i / 10f));
            Host.Frame();
        }
        Release(go, end);
    }

    public static void Show(GameObject go)
    {
        // The object's own Text is used first, else the first Text among its children, counting
        // inactive ones.
        var text = go.GetComponent<Text>() ?? go.GetComponentInChildren<Text>(true);
        var mesh = go.GetComponent<TextMesh>();
        var animator = go.GetComponent<Animator>();
        var image = go.GetComponent<Image>();
        var sprite = go.GetComponent<SpriteRenderer>();
        var toggle = go.GetComponent<Toggle>();
        Console.WriteLine(go.name + ": active=" + go.activeInHierarchy + (toggle != null ? " on=" + toggle.isOn : "")
            + (text != null ? " text=\"" + text.text + "\"" : "")
            + (mesh != null ? " text=\"" + mesh.text + "\"" : "")
            + (animator != null ? string.Concat(animator.parameters.Select(p => " " + p.name + "=" + (p.type == AnimatorControllerParameterType.Int
                ? animator.GetInteger(p.nameHash) : p.type == AnimatorControllerParameterType.Float ? animator.GetFloat(p.nameHash) : (object)animator.GetBool(p.nameHash)))) : "")
            + (image != null && image.sprite != null ? " sprite=" + image.sprite.name : "")
            + (sprite != null && sprite.sprite != null ? " sprite=" + sprite.sprite.name : "")
            + (!(go.transform is RectTransform) && go.transform.localScale != Vector3.one ? " scale=" + go.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) : ""));
    }

    static string PlayerPrefsFile()
    {
        var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        // With no saved file, "{}" is printed.
        return File.Exists(file) ? File.ReadAllText(file) : "{}";
    }
}
