using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>Plays the game as the host does: the start, the lord choice, the scenes.</summary>
    static class Flow
    {
        static readonly string Root = Host.FindRoot(AppContext.BaseDirectory);

        public static string Scene => SceneManager.GetActiveScene().name;

        public static GameManager GM => GameManager.Instance;

        /// <summary>Steps frames until the condition holds; fails after the given number.</summary>
        public static void StepUntil(Func<bool> done, int frames = 600)
        {
            for (int i = 0; i < frames && !done(); i++) Engine.Step();
            Assert.True(done(), "not reached in " + frames + " frames");
        }

        /// <summary>Starts the player and steps until the main menu shows, its fade done.</summary>
        public static void StartToMainMenu()
        {
            Host.Start(Root);
            StepUntil(() => Scene == "MainMenu");
            Engine.Step(60);
        }

        /// <summary>Loads a scene the way the game does and waits for its fade.</summary>
        public static void WaitForScene(string name)
        {
            StepUntil(() => Scene == name);
            Engine.Step(60);
        }

        /// <summary>From the start: the lord card, its loadout's Start, then the summary's Go, into the home scene.</summary>
        public static void StartToHome(int lordCard = 1)
        {
            StartToMainMenu();
            Click($"MainMenu/PanelRoleSelect/Card{lordCard}");
            Click("MainMenu/PanelRoleInit/Start");
            Click("MainMenu/PanelRoleInit/Confirm/Yes");
            Click("MainMenu/PanelRoleSelected/Go");
            WaitForScene("Home");
        }

        /// <summary>Walks the player right with D (a level's exit) until the scene changes.</summary>
        public static void WalkRightInto(string scene) => WalkInto(Key.D, scene);

        /// <summary>Walks the player up with W (the home scene's door) until the scene changes.</summary>
        public static void WalkUpInto(string scene) => WalkInto(Key.W, scene);

        static void WalkInto(Key key, string scene)
        {
            Keyboard.current[key].Set(true);
            StepUntil(() => Scene == scene);
            Keyboard.current[key].Set(false);
            Engine.Step(60);
        }

        /// <summary>From the start, through the home scene's open door, into the first level.</summary>
        public static void StartToLevel(int lordCard = 1)
        {
            StartToHome(lordCard);
            WalkUpInto("L1-1");
        }

        public static bool Shows(string line) => UIHost.Screen().Contains(line);

        /// <summary>A key down for one frame, then up for one.</summary>
        public static void Press(Key key)
        {
            Keyboard.current[key].Set(true);
            Engine.Step();
            Keyboard.current[key].Set(false);
            Engine.Step();
        }

        public static void Click(string path)
        {
            Assert.True(UIHost.Click(path), "nothing to click at " + path);
            Engine.Step();
        }
    }
}
