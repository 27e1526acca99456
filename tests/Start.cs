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
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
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

        /// <summary>Clicks a button by its object's name and steps a frame.</summary>
        public static void Click(string name)
        {
            Assert.True(Scenes.Click(name), "no active button " + name);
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
            return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        public static int Scene
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }
    }
}
