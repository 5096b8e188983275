// The host: Unity's part and no more. It points the engine stand-in at the game's data and scene
// table, loads the first scene, steps frames and feeds input, one typed command at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>The checkout's root: the folder that holds 002_ELLEDEX/Assets, searched upward from here.</summary>
    public static string FindRoot(string from)
    {
        for (var dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "002_ELLEDEX", "Assets"))) return dir.FullName;
        throw new DirectoryNotFoundException("002_ELLEDEX/Assets not found above " + from);
    }

    /// <summary>Starts the player: data, settings, scene table, then the first scene.</summary>
    public static void Start(string root)
    {
        Engine.Reset();
        AssetData.Root = Path.Combine(root, "002_ELLEDEX", "Assets");
        ProjectSettings.Load(Path.Combine(AssetData.Root, "ProjectSettings.json"));
        SceneTable.LoadFile(Path.Combine(root, "example", "scenes.json"));
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        SceneManager.LoadScene("GameStart");
    }

    // The player's title bar, as it were: which scene is showing.
    static void OnActiveSceneChanged(Scene old, Scene next) => Console.WriteLine("active scene: " + next.name);

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        var args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0 || args[0].StartsWith("#")) return true;
        string rest = line.Trim().Substring(args[0].Length).Trim();
        switch (args[0])
        {
            case "frames":
                Engine.Step(int.Parse(args[1]));
                break;
            case "key":
                Keyboard.current[Enum.Parse<Key>(args[1], true)].Set(args[2] == "down");
                break;
            case "press":
                var key = Keyboard.current[Enum.Parse<Key>(args[1], true)];
                key.Set(true);
                Engine.Step();
                key.Set(false);
                break;
            case "mouse" when args[1] == "left" || args[1] == "right":
                (args[1] == "left" ? Mouse.current.leftButton : Mouse.current.rightButton).Set(args[2] == "down");
                break;
            case "mouse":
                Mouse.current.position.Set(new Vector2(float.Parse(args[1]), float.Parse(args[2])));
                break;
            case "click":
                if (!UIHost.Click(rest)) output.WriteLine("nothing to click at " + rest);
                break;
            case "hover":
                if (!UIHost.Hover(rest)) output.WriteLine("nothing to hover at " + rest);
                break;
            case "leave":
                UIHost.Leave(rest);
                break;
            case "screen":
                foreach (var l in UIHost.Screen()) output.WriteLine(l);
                break;
            case "tree":
                foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Tree(root, 0, output);
                break;
            case "quit":
                Application.Quit();
                return false;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    static void Tree(Transform t, int depth, TextWriter output)
    {
        output.WriteLine($"{new string(' ', depth * 2)}{t.name} {t.position}");
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Tree(child, depth + 1, output);
    }
}
