/*
 * Drives the settings canvas. Each sub-page opens in place of the settings list and Back returns
 * to it, and the statistics page renders saved counters. The music and effects toggles relabel,
 * mute and persist. Rate, share and quit are checked through the text they print to the console.
 */
using Player;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void EachPageOpensAndBackReturnsToSettingsThenCloses()
        {
            Menu();
            Click("settingsBt");
            // Each pair is a button and the scroll page it opens; the settings list must be hidden
            // while a page shows.
            foreach (var (button, page) in new[] { ("statisticsBt", "scrollStatistics"), ("achievementBt", "scrollAchievements"),
                ("helpBt", "scrollHelp"), ("aboutBt", "scrollAbout"), ("languageBt", "scrollLanguage") })
            {
                Click(button);
                Assert.True(Shown(page));
                Assert.False(Shown("scrollSettings"));
                Click("backSettingsBt");
                Assert.True(Shown("scrollSettings"));
            }
            // Back from the list itself closes the whole settings canvas.
            Click("backSettingsBt");
            Assert.False(Shown("canvasSettings"));
        }

        [Fact]
        public void TheStatisticsPageShowsTheSavedCounts()
        {
            Menu();
            player.totalReborn = 3;
            player.totalMinutesPlaying = 12.4f;
            Click("settingsBt");
            Click("statisticsBt");
            Assert.Contains("TIMES REBORN: 3", TextOf("scrollStatisticsText"));
            // 12.4 minutes is expected to show as "12 min".
            Assert.Contains("DRIVING TIME: 12 min", TextOf("scrollStatisticsText"));
        }

        [Fact]
        public void MusicAndEffectsToggleWithTheirLabelsAndAreSaved()
        {
            Menu();
            Click("settingsBt");
            Assert.Equal("MUSIC ON", TextOf("musicBtLabel"));
            Click("musicBt");
            Assert.Equal("MUSIC OFF", TextOf("musicBtLabel"));
            Assert.True(Find<AudioSource>("musicSource").mute);
            Click("effectsBt");
            Assert.Equal("EFFECTS OFF", TextOf("effectsBtLabel"));
            Assert.True(Find<AudioSource>("effectsSource").mute);
            Click("musicBt");
            Assert.Equal("MUSIC ON", TextOf("musicBtLabel"));
            Assert.False(Find<AudioSource>("musicSource").mute);
            // Reloading the save file shows slot 0 holding the final toggles: music back on,
            // effects still off.
            SaveLoad.Load();
            Assert.True(SaveLoad.savedGames[0].player.music);
            Assert.False(SaveLoad.savedGames[0].player.effects);
        }

        [Fact]
        public void MusicTurnedOffInTheSettingsIsStillOffWhenARunStarts()
        {
            BoostStep();
            Click("settingsBt");
            Click("musicBt");
            Click("backSettingsBt");
            Click("startBt");
            // Music switched off from the menu is expected to carry into the run scene's mixer
            // state.
            Assert.Equal("Off", Find<AudioSource>("gameMusic").outputAudioMixerGroup.audioMixer.current.name);
        }

        [Fact]
        public void RateShareExitAndAdsDoTheirPart()
        {
            Menu();
            Click("settingsBt");
            // Platform actions have no visible result here, so Printed captures what they write to
            // the console.
            Assert.Contains("Open URL: market://", Printed(() => Click("rateSettingsBt")));
            string shared = Printed(() => Click("shareBt"));
            Assert.Contains("Android:", shared);
            Assert.Contains("android.content.Intent.ACTION_SEND", shared);
            Assert.Contains("Application quit", Printed(() => Click("exitGameBt")));
            Click("adsBt");
            Assert.True(Shown("canvasAds"));
            Click("exitSettingsBt");
            Assert.False(Shown("canvasSettings"));
        }
    }
}
