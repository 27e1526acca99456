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
            Click("restartBt");
            Assert.Equal(1, player.timesUnityVideo + player.timesAdmobInter);
            Assert.Equal(0, player.timesToAds);
        }
    }
}
