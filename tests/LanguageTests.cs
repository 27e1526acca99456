/*
 * Checks that the language buttons relabel both the settings page and the menu's car step, and
 * that the choice survives a reboot from the save. A first play on a device language outside the
 * supported set is expected to keep that language name while the labels stay in English.
 */
using Example;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ALanguageButtonTranslatesTheSettingsAndMenuLabelsAndIsSaved()
        {
            BoostStep();
            Click("settingsBt");
            Click("languageBt");
            Click("germanBt");
            Assert.Equal("MUSIK AN", TextOf("musicBtLabel"));
            Assert.Equal("AUTO", TextOf("carGText"));
            Click("languageBt");
            Click("japaneseBt");
            Assert.Equal("音楽 オン", TextOf("musicBtLabel"));
            Assert.Equal("車", TextOf("carGText"));

            Scenes.Boot();
            Scenes.StepUntilScene(1);
            Assert.Equal("Japanese", player.language);
            Assert.Equal("車", TextOf("carGText"));
        }

        [Fact]
        public void ADeviceLanguageOutsideTheEighteenGivesEnglishOnFirstPlay()
        {
            NewInstall(SystemLanguage.Swedish);
            Scenes.StepUntilScene(1);
            Assert.Equal("Swedish", player.language);
            Assert.Equal("CAR", TextOf("carGText"));
        }
    }
}
