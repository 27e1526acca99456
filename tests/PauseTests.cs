/*
 * Pauses a run and checks the panel: time freezes while it is open, labels read in English,
 * Continue resumes and Exit returns to the menu. The music and effects toggles are expected to
 * update the player's flags and mute the run's own sources.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class PauseTests
    {
        [Fact]
        public void ThePausePanelShowsTranslatedLabelsContinuesAndExits()
        {
            Race();
            Click("pauseBt");
            // Time scale is 0 while paused and returns to 1 after Continue.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Paused", TextOf("pauseText"));
            Assert.Equal("Continue", TextOf("unpauseBtLabel"));
            Assert.Equal("Restart", TextOf("restartBtLabel"));
            Click("unpauseBt");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("pausePanel"));
            Click("pauseBt");
            Click("pauseExitBt");
            Assert.Equal(1, Scene);
            // One exit from a run leaves timesToAds at 1.
            Assert.Equal(1, player.timesToAds);
        }

        [Fact]
        public void ThePausePanelTogglesMusicAndEffects()
        {
            Race();
            Click("pauseBt");
            Click("pauseMusicBt");
            Assert.False(player.music);
            Assert.True(Find<AudioSource>("gameMusic").mute);
            Assert.Equal("soundOff", Find<Image>("pauseMusicBt").sprite.name);
            Click("pauseMusicBt");
            Assert.True(player.music);
            // Turning music back on is checked through the mixer state named "On", not just the
            // mute flag.
            Assert.Equal("On", Find<AudioSource>("gameMusic").outputAudioMixerGroup.audioMixer.current.name);
            Click("pauseEffectsBt");
            Assert.False(player.effects);
            Assert.True(Find<AudioSource>("gameEffects").mute);
        }
    }
}
