using Player;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class AdsTests
    {
        [Fact]
        public void EachRunLeftThroughRestartCountsAndTheThirdShowsAnInterstitial()
        {
            Race();
            Click("pauseBt");
            Click("restartBt");
            Assert.Equal(2, Scene);
            Assert.Equal(1, player.timesToAds);
            Click("pauseBt");
            Click("restartBt");
            Assert.Equal(0, player.timesUnityVideo + player.timesAdmobInter);
            Click("pauseBt");
            Assert.Contains("Ad: interstitial YOUR_VIDEO_AD_UNIT_ID shown", Printed(() => Click("restartBt")));
            Assert.Equal(1, player.timesUnityVideo);
            Assert.Equal(0, player.timesToAds);
        }

        [Fact]
        public void InterstitialsKeepFiveStaticsAVideoAndFallBackToTheOtherWhenOneIsNotLoaded()
        {
            Menu();
            player.timesUnityVideo = 1;
            Engine.Run(() => FireAdManager.Instance.MediationInterstitial());
            Assert.Equal(1, player.timesAdmobInter);
            player.timesAdmobInter = 5;
            AdManager.Instance.videoAd.Destroy();
            string printed = Printed(() => Engine.Run(() => FireAdManager.Instance.MediationInterstitial()));
            Assert.Contains("House ad shown", printed);
            Assert.Equal(6, player.timesAdmobInter);
            Assert.Equal(1, player.timesUnityVideo);
        }

        [Fact]
        public void TheBannerShowsInARunOnlyWhileAdsAreOn()
        {
            BoostStep();
            Assert.Contains("Ad: banner", Printed(() => Click("startBt")));
            BackToMenu();
            player.showAds = false;
            Assert.DoesNotContain("Ad: banner", Printed(() => Click("startBt")));
        }

        [Fact]
        public void ACrashWithNoBoostOffersTheRebornAdWhichGoesOnWithTheScoreUntilItsProtectionEnds()
        {
            Race();
            Touch("Head", "trigger", "Pass");
            Touch("Head", "hit", "Ground");
            Assert.True(Shown("pausePanel"));
            Assert.Equal("Watch a video to keep going?", TextOf("rebornText"));
            Assert.Equal("Watch", TextOf("watchBtLabel"));
            Click("watchBt");
            Assert.False(Shown("rebornPanel") || Shown("pausePanel"));
            Assert.Equal(GameState.Run, player.gameState);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, player.score);
            Assert.Equal(1, player.timesUnityReborn);
            Assert.Equal(200, player.coins);
            Touch("Head", "hit", "Ground");
            Assert.Equal(GameState.Run, player.gameState);
            Steps(100);
            Touch("Head", "hit", "Ground");
            Assert.Equal(GameState.GameOver, player.gameState);
            Assert.True(Shown("rebornPanel"));
        }
    }
}
