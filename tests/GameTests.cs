using Player;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void ASecondLifeSavesOneCrashThenItsProtectionEndsAndTheNextCrashEndsTheRun()
        {
            Race("boostBt1");
            Assert.Equal(BoostState.SecondLife, player.slot1);
            Touch("Car", "hit", "Pencil");
            Assert.Equal(PlayerState.Invulnerable, player.playerState);
            Assert.Equal(1, player.totalReborn);
            Steps(110);
            Assert.Equal(PlayerState.Normal, player.playerState);
            Touch("Car", "hit", "Pencil");
            Assert.Equal(GameState.GameOver, player.gameState);
            Assert.Equal(1, player.timesDie);
            Steps(1);
            Assert.True(Shown("pausePanel"));
        }
    }
}
