using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Announces an achievement once, when its progress reaches its goal.
    /// </summary>
    public class AchievementsManager : MonoBehaviour
    {
        // Steps each achievement needs, in NameAchievements order.
        public int[] goals = { 10, 10, 5, 5, 10, 10, 50, 50, 50, 50, 50, 100, 10, 10, 10 };
        public Text achievementText;

        public void ListenerAchievements(int id)
        {
            Player player = Game.current.player;
            if (!player.achievementDone[id] && player.achievementProgress[id] >= goals[id])
            {
                player.achievementDone[id] = true;
                achievementText.text = ((NameAchievements)id).ToString().Replace('_', ' ');
                FireAdManager.Instance.LogEvent("achievement_" + (NameAchievements)id);
                SaveLoad.Save();
            }
        }
    }
}
