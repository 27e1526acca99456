using Xunit;
using static Tests.Start;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void ABoostBoughtWithoutCoinsOpensTheCoinShop()
        {
            BoostStep();
            player.coins = 0;
            player.boostStock[0] = 0;
            Click("boostBt0");
            Click("buyYesBt");
            Assert.True(Shown("canvasBuyGold"));
            Assert.Equal(0, player.boostStock[0]);
        }

        [Fact]
        public void EachBoostsBuyPanelDescribesThatBoost()
        {
            BoostStep();
            player.boostStock[1] = 0;
            player.boostStock[2] = 0;
            Click("boostBt1");
            Assert.StartsWith("THE SECOND LIFE SAVES YOU", TextOf("buyText"));
            Click("buyNoBt");
            Click("boostBt2");
            Assert.StartsWith("SUPER FRICTION KEEPS", TextOf("buyText"));
        }
    }
}
