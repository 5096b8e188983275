// The host: Unity's part for the game's scripts. With no subcommand it starts the game and reads
// commands (see Host.cs) from standard input, or from the file named on the command line.
// Subcommands try the helper parts:
//   translate-setup APPID SECRET     stores the translation API's app id and secret (PlayerPrefs)
//   translate TEXT FROM TO           prints TranslateBaidu.Translate(TEXT, FROM, TO)
//   pointer X Y                      moves the mouse, clicks, and prints what PointerUtility reads
//   csv                              prints the configs the GameManager loads: per list a header, then a row each
// --scene NAME starts from that scene of the table (Builder: the level tools) rather than GameStart.
using System;
using System.IO;
using ELLEDEX;
using UnityEngine;
using UnityEngine.InputSystem;

static class Program
{
    static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "translate-setup" when args.Length == 3:
                TranslateBaidu.AppId = args[1];
                TranslateBaidu.SecretKey = args[2];
                return 0;
            case "translate" when args.Length == 4:
                Console.WriteLine(TranslateBaidu.Translate(args[1], args[2], args[3]));
                return 0;
            case "pointer" when args.Length == 3:
                Mouse.current.position.Set(new Vector2(float.Parse(args[1]), float.Parse(args[2])));
                Mouse.current.leftButton.Set(true);
                Engine.Step();
                Console.WriteLine($"position {PointerUtility.GetPointerPosition()} pressed {PointerUtility.IsPointerPressedThisFrame()}");
                Mouse.current.leftButton.Set(false);
                Engine.Step();
                Console.WriteLine($"released {PointerUtility.IsPointerReleasedThisFrame()} cancel {PointerUtility.IsPointerCancel()}");
                return 0;
            case "csv" when args.Length == 1:
                Host.Start(Host.FindRoot(Directory.GetCurrentDirectory()));
                Host.Csv(Console.Out);
                return 0;
            case "--scene" when args.Length == 2:
            case "":
            case string file when args.Length == 1 && File.Exists(file):
                Host.Start(Host.FindRoot(Directory.GetCurrentDirectory()), args.Length == 2 ? args[1] : "GameStart");
                using (var input = args.Length == 1 ? new StreamReader(args[0]) : Console.In)
                {
                    string line;
                    while ((line = input.ReadLine()) != null && Host.Run(line, Console.Out)) { }
                }
                return 0;
            default:
                Console.Error.WriteLine("usage: [COMMAND-FILE] | translate-setup APPID SECRET | translate TEXT FROM TO | pointer X Y | csv | --scene NAME");
                return 2;
        }
    }
}
