using Player;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class AchievementsTests
    {
        [Fact]
        public void AnAchievementIsAnnouncedOnceAtItsGoal()
        {
            Race("boostBt1");
            for (int i = 0; i < 9; i++)
            {
                Touch("Head", "hit", "Ground");
            }
            Assert.Equal("", TextOf("achievementText"));
            Assert.Contains("achievement_Broken_Head", Printed(() => Touch("Head", "hit", "Ground")));
            Assert.Equal("Broken Head", TextOf("achievementText"));
            Assert.Equal(10, player.achievementProgress[(int)NameAchievements.Broken_Head]);
            Find<UnityEngine.UI.Text>("achievementText").text = "";
            Touch("Head", "hit", "Ground");
            Assert.Equal("", TextOf("achievementText"));
        }
    }
}
