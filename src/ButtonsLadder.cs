/*
 * Shows the leaderboard. When enabled, it asks FireAdManager for the top 50 of the player's
 * current stage. FillLadder then writes the translated stage name in upper case, one numbered row
 * per score up to quant, and the rank field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Leaderboard canvas: asks for the current stage's top 50 when shown, and lists them with the
    /// player's rank.
    /// </summary>
    public class ButtonsLadder : MonoBehaviour
    {
        public static ButtonsLadder Instance;

        public bool loading;
        public int rank;
        public Text ladderText;
        public Text rankText;
        public Button backBt;

        private void Awake()
        {
            Instance = this;
            // Back hides the ladder through ButtonsLevel when an instance exists, and otherwise
            // just deactivates this canvas.
            backBt.onClick.AddListener(() =>
            {
                if (ButtonsLevel.Instance != null)
                {
                    ButtonsLevel.Instance.HideLadder();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }

        private void OnEnable()
        {
            FireAdManager.Instance.GetLadder(Game.current.player.currentLevel, 50);
        }

        public void FillLadder(int stage, int quant, List<PlayerScore> scores)
        {
            string rows = Game.current.player.levelNameTranslate[stage].ToUpperInvariant();
            for (int i = 0; i < scores.Count && i < quant; i++)
            {
                // Scores carry a negated rank, which is shown flipped back; a rank of -1200 for
                // the first score prints "1. name 1200".
                rows += System.Environment.NewLine + (i + 1) + ". " + scores[i].name + " " + (-scores[i].rank);
            }
            ladderText.text = rows;
            rankText.text = "# " + rank;
        }
    }
}
