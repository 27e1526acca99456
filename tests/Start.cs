using System;
using System.IO;
using Example;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the program as a player would: the example's scene builders, a save folder of the test's
    /// own, an empty leaderboard database.
    /// </summary>
    public static class Start
    {
        public static Player.Player player
        {
            get { return Player.Game.current.player; }
        }

        public static void NewInstall(SystemLanguage language = SystemLanguage.English)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
            if (Directory.Exists(Application.persistentDataPath))
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
            Application.systemLanguage = language;
            FirebaseDatabase.DefaultInstance.RootReference.SetValueAsync(null);
            Scenes.Boot();
        }

        /// <summary>A new install, opened to the menu.</summary>
        public static void Menu()
        {
            NewInstall();
            Scenes.StepUntilScene(1);
        }

        /// <summary>A new install at the menu's boost step, first play done, the first car and stage chosen.</summary>
        public static void BoostStep()
        {
            Menu();
            player.firstTimePlay = false;
            Click("carBt0");
            Click("levelBt0");
        }

        /// <summary>From the boost step, after these clicks, into a run.</summary>
        public static void Race(params string[] clicks)
        {
            BoostStep();
            foreach (string name in clicks)
            {
                Click(name);
            }
            Click("startBt");
            Assert.Equal(2, Scene);
        }

        /// <summary>An event of a car part, delivered as the engine would, and a frame.</summary>
        public static void Touch(string part, string kind, string tag, string color = null)
        {
            Engine.Step(() => Scenes.Touch(part, kind, tag, color));
            Engine.Step();
        }

        /// <summary>A line typed as the example takes it, e.g. "slider=3", and a frame.</summary>
        public static void Type(string line)
        {
            Engine.Step(() => Scenes.Input(line));
            Engine.Step();
        }

        /// <summary>What an action prints.</summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>From a run, through the pause panel's exit, back to the menu.</summary>
        public static void BackToMenu()
        {
            Click("pauseBt");
            Click("pauseExitBt");
            Assert.Equal(1, Scene);
        }

        public static T Find<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        public static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>Clicks a button by its object's name and steps a frame.</summary>
        public static void Click(string name)
        {
            bool clicked = false;
            Engine.Step(() => clicked = Scenes.Click(name));
            Assert.True(clicked, "no active button " + name);
            Engine.Step();
        }

        public static void Steps(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step();
            }
        }

        public static string TextOf(string name)
        {
            return Find<UnityEngine.UI.Text>(name).text;
        }

        public static int Scene
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }
    }
}
