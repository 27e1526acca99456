using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Base of the scripts that translate: the table is Resources/Translations.txt, one row a key and
    /// one tab-separated column a language, named as Application.systemLanguage names it.
    /// </summary>
    public class MonoTranslator : MonoBehaviour
    {
        static string[][] table;

        /// <summary>
        /// The text of key in the player's language, or in English for a language the table lacks.
        /// </summary>
        public string Translate(string key)
        {
            if (table == null)
            {
                string[] lines = Resources.Load<TextAsset>("Translations").text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
                table = Array.ConvertAll(lines, line => line.TrimEnd('\r').Split('\t'));
            }
            int column = Math.Max(1, Array.IndexOf(table[0], Game.current.player.language));
            return Array.Find(table, row => row[0] == key)[column];
        }
    }
}
