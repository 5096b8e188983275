// The host: Unity's part and no more. It points the engine stand-in at the game's data and scene
// table, loads the first scene, steps frames and feeds input, one typed command at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ELLEDEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public static class Host
{
    /// <summary>The checkout's root: the folder that holds Assets, searched upward from here.</summary>
    public static string FindRoot(string from)
    {
        for (var dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "Assets"))) return dir.FullName;
        throw new DirectoryNotFoundException("Assets not found above " + from);
    }

    /// <summary>Starts the player: data, settings, scene table, then the first scene.</summary>
    public static void Start(string root, string scene = "GameStart")
    {
        Engine.Reset();
        AssetData.Root = Path.Combine(root, "Assets");
        ProjectSettings.Load(Path.Combine(AssetData.Root, "ProjectSettings.json"));
        SceneTable.LoadFile(Path.Combine(root, "example", "scenes.json"));
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        SceneManager.LoadScene(scene);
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
            case "mouse" when args[1] == "middle":
                Mouse.current.middleButton.Set(args[2] == "down");
                break;
            case "scroll":
                Mouse.current.scroll.Set(new Vector2(0f, float.Parse(args[1])));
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

    /// <summary>The csv subcommand: the configs the GameManager loads, per list a header, then a row each.</summary>
    public static void Csv(TextWriter output)
    {
        var printed = new HashSet<ICsvData>();
        foreach (var field in typeof(GameManager).GetFields())
        {
            // A list's rows go under the header of its first config's class (or the nearest base that has one).
            var configs = (field.GetValue(GameManager.Instance) as IEnumerable)?.OfType<ICsvData>().Where(printed.Add).ToList();
            var head = configs?.FirstOrDefault()?.GetType();
            while (head != null && head.GetMethod("CsvHead", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly) == null) head = head.BaseType;
            if (head == null) continue;
            output.WriteLine("# " + field.Name);
            output.WriteLine(head.GetMethod("CsvHead").Invoke(null, null));
            foreach (var config in configs) output.WriteLine(config.CsvData());
        }
    }

    static void Tree(Transform t, int depth, TextWriter output)
    {
        output.WriteLine($"{new string(' ', depth * 2)}{t.name} {t.position}");
        // What Unity would draw of a camera and a tilemap: the camera's zoom, the tilemap's painted cells.
        if (t.GetComponent<Camera>() is Camera camera) output.WriteLine(FormattableString.Invariant($"{new string(' ', depth * 2 + 2)}camera size {camera.orthographicSize}"));
        if (t.GetComponent<Tilemap>() is Tilemap map)
        {
            var b = map.cellBounds;
            for (int y = b.y; y < b.y + b.size.y; y++)
                for (int x = b.x; x < b.x + b.size.x; x++)
                    for (int z = b.position.z; z < b.position.z + b.size.z; z++)
                    {
                        var cell = new Vector3Int(x, y, z);
                        if (map.GetTile(cell) != null) output.WriteLine($"{new string(' ', depth * 2 + 2)}tile {cell} {map.GetSprite(cell)?.name}");
                    }
        }
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Tree(child, depth + 1, output);
    }
}
