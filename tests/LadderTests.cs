/*
 * Exercises the per-stage leaderboard kept in the Firebase Realtime Database under Leader/StageN,
 * driving the menu through the shared Start helpers. Tests seed entries straight into the database
 * and post the player's own entry through FireAdManager inside Engine.Run. They then check either
 * the ladder and rank labels or the raw JSON as stored. Scores are stored negated in "rank", so an
 * ascending order on that child lists the highest score first.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class LadderTests
    {
        /// <summary>
        /// Reference to one stage's node; Stage(0) is Leader/Stage0, whose children are the
        /// individual entries.
        /// </summary>
        static DatabaseReference Stage(int stage)
        {
            return FirebaseDatabase.DefaultInstance.RootReference.Child("Leader").Child("Stage" + stage);
        }

        /// <summary>
        /// Blocks on .Result and returns each entry's raw JSON in rank order, so tests can compare
        /// the exact stored text.
        /// </summary>
        static List<string> Entries(int stage)
        {
            return Stage(stage).OrderByChild("rank").GetValueAsync().Result.Children.Select(c => c.GetRawJsonValue()).ToList();
        }

        [Fact]
        public void TheLadderListsTheStageByScoreWithTheRankThenReopensFromTheCacheWithTheNewBest()
        {
            Menu();
            // Rank -30 means a score of 30, so ascending order on rank puts Ann above Bob.
            Stage(0).Child("a").SetRawJsonValueAsync("{\"name\":\"Ann\",\"rank\":-30}");
            Stage(0).Child("b").SetRawJsonValueAsync("{\"name\":\"Bob\",\"rank\":-25}");
            // A best of 20 sits below both seeded scores, so the player is expected third.
            player.highScoreLevel[0] = 20;
            Engine.Run(() => FireAdManager.Instance.AddLadder(0));
            string me = player.userName;
            // Two passes: the second opening must show exactly the same text and rank as the
            // first.
            for (int view = 0; view < 2; view++)
            {
                Click("quickStartBt");
                // Newlines become " / " so the multi-line label compares as one string; its first
                // line is the stage title.
                Assert.Equal("CANDY MOUNTAINS / 1. Ann 30 / 2. Bob 25 / 3. " + me + " 20", TextOf("ladderText").Replace(System.Environment.NewLine, " / "));
                Assert.Equal("# 3", TextOf("rankText"));
                Click("ladderBackBt");
                Assert.True(Shown("canvasVehicle"));
            }

            // The best is raised without posting again, yet the reopened ladder is expected to
            // show 40 on top at rank 1.
            player.highScoreLevel[0] = 40;
            Click("quickStartBt");
            Assert.Equal("CANDY MOUNTAINS / 1. " + me + " 40 / 2. Ann 30 / 3. Bob 25", TextOf("ladderText").Replace(System.Environment.NewLine, " / "));
            Assert.Equal("# 1", TextOf("rankText"));
        }

        [Fact]
        public void APlayerOutsideTheTopFiftyGetsTheRankOfTheWiderScan()
        {
            Menu();
            // Sixty bots scored 100 to 159, all above the player's 1.
            for (int i = 0; i < 60; i++)
            {
                Stage(0).Child("bot" + i).SetRawJsonValueAsync("{\"name\":\"Bot\",\"rank\":-" + (100 + i) + "}");
            }
            player.highScoreLevel[0] = 1;
            Engine.Run(() => FireAdManager.Instance.AddLadder(0));
            Click("quickStartBt");
            // With 60 entries above, the player's rank is 61.
            Assert.Equal("# 61", TextOf("rankText"));
            // 51 lines are the title plus fifty entries, even though 61 entries exist.
            Assert.Equal(51, TextOf("ladderText").Split(System.Environment.NewLine).Length);
        }

        [Fact]
        public void ARunLeftPostsTheStageBestAndANewNameRepostsOnlyStagesWithAScore()
        {
            Race();
            player.highScoreLevel[0] = 7;
            BackToMenu();
            // Leaving the run through the pause exit is expected to store exactly the name and the
            // negated best.
            Assert.Equal(new[] { "{\"name\":\"" + player.userName + "\",\"rank\":-7}" }, Entries(0));

            Engine.Run(() => FireAdManager.Instance.ChangeName("Zed"));
            // Renaming rewrites the stage-0 entry, while stage 1, which has no score, stays empty.
            Assert.Equal(new[] { "{\"name\":\"Zed\",\"rank\":-7}" }, Entries(0));
            Assert.Empty(Entries(1));
            Engine.Run(() => FireAdManager.Instance.RemoveLadder(0));
            Assert.Empty(Entries(0));
        }

        [Fact]
        public void ABotEntryHasAGeneratedNameAndAScoreFromTwoTo114()
        {
            Menu();
            // The second argument true makes this a bot entry rather than the player's own.
            Engine.Run(() => FireAdManager.Instance.AddLadder(1, true));
            PlayerScore bot = JsonUtility.FromJson<PlayerScore>(Entries(1).Single());
            Assert.Matches("^Player[0-9]{7,9}$", bot.name);
            // Negating rank gives back the score, which must fall in 2..114 inclusive.
            Assert.InRange(-bot.rank, 2, 114);
        }
    }
}
