using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void GatesScoreAndANewBestRaisesTheSubLevelWithItsBonusAndTheSpeedCap()
        {
            Race();
            Assert.Equal(600f, player.maxMotorBackStage);
            for (int i = 0; i < 5; i++)
            {
                Touch("Head", "trigger", "Pass");
            }
            Assert.Equal(5, player.score);
            Assert.Equal(5, player.highScoreLevel[0]);
            Assert.Equal(2, player.currentSubLevel[0]);
            Assert.Equal(210, player.coins);
            Assert.Equal(640f, player.maxMotorBackStage);
            Assert.Contains("Level 2!  +10 coins", Object.FindObjectsOfType<Text>().Select(t => t.text));
            Assert.Equal("SCORE: 5  HIGHSCORE: 5", TextOf("scoreText"));
        }

        [Fact]
        public void ASubLevelIsPassedOnlyByBeatingTheCarsBestOnThatStage()
        {
            Race();
            player.orcPoints[0] = 9;
            for (int i = 0; i < 9; i++)
            {
                Touch("Head", "trigger", "Pass");
            }
            Assert.Equal(1, player.currentSubLevel[0]);
            Touch("Head", "trigger", "Pass");
            Assert.Equal(2, player.currentSubLevel[0]);
            Assert.Equal(10, player.orcPoints[0]);
        }

        [Fact]
        public void ACoinPaysByItsColourAndIsGone()
        {
            Race();
            Touch("BackWheel", "trigger", "Coin", "red");
            Assert.Equal(204, player.coins);
            Assert.Equal(1, player.redCoins);
            Assert.Equal(4, player.totalGoldCollected);
            Assert.False(Shown("Coin"));
            Assert.Contains("+4", Object.FindObjectsOfType<Text>().Select(t => t.text));
        }

        [Fact]
        public void AHelmetSavesOneHeadHitButNotABodyHit()
        {
            Race("boostBt0");
            Touch("Head", "hit", "Ground");
            Assert.Equal(GameState.Run, player.gameState);
            Assert.Equal(PlayerState.InvHead, player.playerState);
            Assert.Equal(BoostState.Null, player.slot1);
            Assert.Equal(1, player.timesHelmet);
            Touch("Car", "hit", "Pencil");
            Assert.Equal(GameState.GameOver, player.gameState);
            Assert.Equal(1, player.hitBody);
        }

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

        [Fact]
        public void AWheelOnSpikesWithNoBoostEndsTheRunOnce()
        {
            Race();
            Touch("FrontWheel", "trigger", "Spike");
            Touch("FrontWheel", "trigger", "Lava");
            Assert.Equal(GameState.GameOver, player.gameState);
            Assert.Equal(1, player.hitWheel);
            Assert.Equal(1, player.timesDie);
        }
    }
}
