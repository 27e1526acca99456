/*
 * Walks the menu's steps (name prompt, car, stage and boost) by clicking named objects, checking
 * which canvases show and what lands on the player. Purchases, boost slots, the rewarded-ad button
 * and the rate prompt are covered. Several tests call Scenes.Boot to prove that a value came back
 * from the save.
 */
using Example;
using Firebase.Database;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheFirstMenuOfALaunchAsksANameMakesAnIdAndOpensTheCarStep()
        {
            Menu();
            Assert.True(Shown("canvasService"));
            // A new player gets a generated name of "Player" plus seven to nine digits, prefilled
            // in the name field.
            Assert.Matches("^Player[0-9]{7,9}$", player.userName);
            Assert.Equal(player.userName, Find<InputField>("nameText").text);
            // Push keys sort by creation time, so an id that orders before a fresh key must have
            // been made earlier.
            Assert.True(string.CompareOrdinal(player.userId, FirebaseDatabase.DefaultInstance.RootReference.Push().Key) < 0);
            // The name prompt overlays the car step; both are expected to be visible together.
            Assert.True(Shown("canvasVehicle"));
            Type("nameText=Ana");
            Click("okNameBt");
            Assert.False(Shown("canvasService"));

            // After a reboot the entered name is kept and the prompt does not return.
            Scenes.Boot();
            Scenes.StepUntilScene(1);
            Assert.Equal("Ana", player.userName);
            Assert.False(Shown("canvasService"));
        }

        [Fact]
        public void BackFromARunTheMenuOpensAtTheBoostStepWithTheLastCarAndStage()
        {
            Menu();
            player.firstTimePlay = false;
            Click("carBt0");
            Click("levelBt2");
            Click("startBt");
            BackToMenu();
            Assert.True(Shown("canvasBoost"));
            // The boost step's car and stage buttons are identified by the sprite names of the
            // last choices.
            Assert.Equal("carSprite0", Find<Image>("carGBt").sprite.name);
            Assert.Equal("levelSprite2", Find<Image>("stageGBt").sprite.name);
        }

        [Fact]
        public void MusicOffInTheSaveMutesTheMenuMusic()
        {
            Menu();
            player.music = false;
            // The setting is saved before the boot, so startup must read music off from the file.
            SaveLoad.Save();
            Scenes.Boot();
            Scenes.StepUntilScene(1);
            AudioSource music = Find<AudioSource>("musicSource");
            Assert.True(music.mute);
            // Besides the mute flag, the music mixer's current state is expected to be the one
            // named "Off".
            Assert.Equal("Off", music.outputAudioMixerGroup.audioMixer.current.name);
        }

        [Fact]
        public void OnFirstPlayChoosingAStageStartsTheRunAndPreviousGoesBackAStepOrToHelp()
        {
            Menu();
            Click("carBt0");
            Assert.True(Shown("canvasLevel"));
            Click("previousBt");
            Assert.True(Shown("canvasVehicle"));
            // Previous from the car step goes further back to the help page.
            Click("previousBt");
            Assert.True(Shown("scrollHelp"));
            Click("carBt0");
            Click("levelBt0");
            // Build index 2 is the run scene.
            Assert.Equal(2, Scene);
            Assert.False(player.firstTimePlay);
        }

        [Fact]
        public void FromTheBoostStepPreviousGoesBackToTheStageAndStartBeginsTheRun()
        {
            BoostStep();
            Assert.True(Shown("canvasBoost"));
            Click("previousBt");
            Assert.True(Shown("canvasLevel"));
            // Scenes.Click returns false when no active button has that name, so the start button
            // is absent on the stage step.
            Assert.False(Scenes.Click("startBt"));
            Click("levelBt1");
            Click("startBt");
            Assert.Equal(2, Scene);
            Assert.Equal(1, player.currentLevel);
        }

        [Fact]
        public void ACarOrStageIsBoughtWithCoinsAndOneTheCoinsDontCoverIsRedAndCantBeClicked()
        {
            Menu();
            // 600 covers car 1 at 500 but not car 2, which is expected red and unclickable.
            player.coins = 600;
            Click("carGBt");
            Assert.Equal(Color.red, Find<Image>("panelText2").color);
            Assert.False(Scenes.Click("carBt2"));
            Click("carBt1");
            Assert.Equal("Do you want to unlock The Girl FOR 500 COINS ?", TextOf("buyText"));
            Click("buyYesBt");
            // 600 - 500 leaves 100.
            Assert.Equal(100, player.coins);
            Assert.True(player.vehicleEnabled[1]);
            Assert.Equal(Vehicle.Girl, player.vehicle);
            Assert.True(Shown("canvasLevel"));

            player.levelEnabled[2] = false;
            player.coins = 700;
            Click("stageGBt");
            // Stage 2 costs 600, so 700 coins leave 100.
            Assert.Equal("UNLOCK: 600 COINS", TextOf("levelText2"));
            Click("levelBt2");
            Click("buyYesBt");
            Assert.Equal(100, player.coins);
            Assert.True(player.levelEnabled[2]);
            Assert.Equal(2, player.currentLevel);
        }

        [Fact]
        public void BoostsBoughtWithTheSliderFillTwoSlotsAndGoBackToStock()
        {
            BoostStep();
            // With an empty stock, the boost button opens the buy panel instead of filling a slot.
            player.boostStock[0] = 0;
            Click("boostBt0");
            Type("slider=3");
            // Three at 50 each cost 150, and 200 starting coins leave 50.
            Assert.Equal("AMOUNT: 3" + System.Environment.NewLine + "PRICE: 150", TextOf("sliderText"));
            Click("buyYesBt");
            Assert.Equal(50, player.coins);
            // Of the three bought, one goes straight into slot 1 as a helmet, leaving 2.
            Assert.Equal(2, player.boostStock[0]);
            Assert.Equal(BoostState.Helmet, player.slot1);
            Click("boostBt1");
            Assert.Equal(BoostState.SecondLife, player.slot2);
            Assert.Equal(0, player.boostStock[1]);

            // Both slots are full, so a third boost takes slot 1, empties slot 2 and returns both
            // earlier boosts to stock, giving {3, 1, 0}.
            Click("boostBt2");
            Assert.Equal(new[] { 3, 1, 0 }, player.boostStock);
            Assert.Equal(BoostState.SuperFriction, player.slot1);
            Assert.Equal(BoostState.Null, player.slot2);
            // Clicking a filled slot returns its boost to stock and shows the empty-slot sprite.
            Click("slot1Bt");
            Assert.Equal(1, player.boostStock[2]);
            Assert.Equal("noneSlot", Find<Image>("slot1Bt").sprite.name);
        }

        [Fact]
        public void ABoostBoughtWithoutCoinsOpensTheCoinShop()
        {
            BoostStep();
            player.coins = 0;
            player.boostStock[0] = 0;
            Click("boostBt0");
            // With no coins, confirming opens the coin shop and the stock stays unchanged.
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

        [Fact]
        public void TheRewardButtonsAdPaysItsCoins()
        {
            Menu();
            Assert.Equal("+50", TextOf("rewardText"));
            Click("rewardBt");
            Assert.Equal(200 + Scenes.RewardedCoins, player.coins);
            // The label 250 equals 200 starting coins plus the +50 reward.
            Assert.Equal("250", TextOf("coinText"));

            // The scene is reloaded without a new install and the ad manager is initialised again;
            // a second reward must add on top of the first.
            Engine.Run(() => UnityEngine.SceneManagement.SceneManager.LoadScene(0));
            Steps(1);
            Scenes.StepUntilScene(1);
            Engine.Run(() => AdManager.Instance.Init());
            Click("rewardBt");
            Assert.Equal(200 + 2 * Scenes.RewardedCoins, player.coins);
        }

        [Fact]
        public void TheRatePromptComesAfterThreeAndTenMinutesAndEndsWhenRated()
        {
            Race();
            // At 2 minutes no prompt appears; at 4 it does, and backing out keeps it away on the
            // next return at the same time.
            player.totalMinutesPlaying = 2;
            BackToMenu();
            Assert.False(Shown("canvasReview"));
            Click("startBt");
            player.totalMinutesPlaying = 4;
            BackToMenu();
            Assert.Equal("Rate us ?", TextOf("reviewText"));
            Click("reviewBackBt");
            Assert.False(Shown("canvasReview"));
            Click("startBt");
            BackToMenu();
            Assert.False(Shown("canvasReview"));
            Click("startBt");
            // Past ten minutes it appears again, and No closes it.
            player.totalMinutesPlaying = 11;
            BackToMenu();
            Click("reviewNoBt");
            Assert.False(Shown("canvasReview"));
            Click("startBt");
            player.totalMinutesPlaying = 21;
            BackToMenu();
            Assert.Contains("market://", Printed(() => Click("reviewYesBt")));
            // Rating opens a market link and pays 100 on top of the 200 starting coins.
            Assert.Equal(300, player.coins);
            Click("startBt");
            player.totalMinutesPlaying = 41;
            BackToMenu();
            // Once rated, the prompt no longer appears, even at 41 minutes.
            Assert.False(Shown("canvasReview"));
        }
    }
}
