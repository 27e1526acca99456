using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Keeps the saved games in a file under Application.persistentDataPath, so they survive a restart.
    /// </summary>
    public static class SaveLoad
    {
        public static List<Game> savedGames = new List<Game>();

        [Serializable]
        class SaveFile
        {
            public List<Game> games;
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "savedGames.json"); }
        }

        public static void Save()
        {
            if (!savedGames.Contains(Game.current))
            {
                savedGames.Add(Game.current);
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonUtility.ToJson(new SaveFile { games = savedGames }));
        }

        public static void SaveUpdate()
        {
            Save();
        }

        /// <summary>
        /// Replaces the list with the file's games, so loading twice is harmless.
        /// </summary>
        public static void Load()
        {
            savedGames = File.Exists(FilePath) ? JsonUtility.FromJson<SaveFile>(File.ReadAllText(FilePath)).games : new List<Game>();
        }
    }
}
