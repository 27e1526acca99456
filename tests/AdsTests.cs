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
        public void TheRebornAdRevivesAPausedPlayerWithoutPayingCoins()
        {
            Race();
            Touch("Head", "hit", "Ground");
            Steps(1);
            Assert.Equal(0f, Time.timeScale);
            Engine.Run(() => FireAdManager.Instance.TryRewardedReborn());
            Assert.Equal(GameState.Run, player.gameState);
            Assert.Equal(PlayerState.Invulnerable, player.playerState);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(200, player.coins);
            Assert.Equal(1, player.timesUnityReborn);
        }
    }
}
