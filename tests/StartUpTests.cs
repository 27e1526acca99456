using Example;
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
            for (int i = 0; i < 100 && TextOf("loadingText") != "LOADING"; i++)
            {
                Engine.Step();
            }
            Assert.Equal(0, Scene);
            Assert.Equal(141, player.versionNumberCode);
            Assert.True(player.levelEnabled[1] && player.levelEnabled[2]);
            Assert.True(player.reward);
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
    }
}
