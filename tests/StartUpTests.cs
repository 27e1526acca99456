/*
 * Covers startup. A fresh install shows the loading scene with a new game already migrated and
 * translated, then moves to the menu, where a name is generated. A second boot loads that game and
 * counts a second login. An old save at version 120 is migrated on load, merging per-car scores
 * into stage bests and resetting the rate state.
 */
using Example;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class StartUpTests
    {
        [Fact]
        public void FirstStartMakesAMigratedTranslatedGameAndOpensTheMenuAndASecondStartLoadsIt()
        {
            NewInstall();
            Engine.Step();
            // Steps at most 100 frames until the loading label appears, so a missing label cannot
            // hang the test.
            for (int i = 0; i < 100 && TextOf("loadingText") != "LOADING"; i++)
            {
                Engine.Step();
            }
            Assert.Equal(0, Scene);
            Assert.Equal(141, player.versionNumberCode);
            Assert.True(player.levelEnabled[1] && player.levelEnabled[2]);
            Assert.True(player.reward);
            // Name and id are still empty on the loading scene; the name is filled only once the
            // menu opens.
            Assert.Equal("", player.userName);
            Assert.Equal("", player.userId);
            Assert.Equal("ENGLISH EDITION", TextOf("languageText"));
            Assert.Equal("Music", player._Music_);
            Assert.Equal(1, player.timesLogin);

            Engine.Step();
            Assert.Equal(1, Scene);
            string name = player.userName;
            Assert.StartsWith("Player", name);

            Scenes.Boot();
            Scenes.StepUntilScene(1);
            Assert.Equal(2, player.timesLogin);
            Assert.Equal(name, player.userName);
        }
    

        [Fact]
        public void AnOldSaveIsMigratedAndKeepsItsLanguage()
        {
            Menu();
            player.versionNumberCode = 120;
            player.language = "German";
            player.arePlayerRate = true;
            player.tryRate = 3;
            player.pointsDestroy = 10;
            player.orcPoints[0] = 10;
            player.girlPoints[0] = 30;
            player.fuscaPoints[1] = 20;
            SaveLoad.Save();

            Scenes.Boot();
            Scenes.StepUntilScene(1);
            Assert.Equal(141, player.versionNumberCode);
            // Each stage best is the highest score across cars: stage 0 is max(10, 30) = 30, stage
            // 1 is 20 and stage 2 is 0.
            Assert.Equal(new[] { 30, 20, 0 }, player.highScoreLevel[..3]);
            Assert.Equal(40f, player.pointsDestroy);
            // Migration clears the rated flag and the try count, while first play stays off and
            // the saved language is kept.
            Assert.False(player.arePlayerRate);
            Assert.Equal(0, player.tryRate);
            Assert.False(player.firstTimePlay);
            Assert.Equal("German", player.language);
        }
    }
}
