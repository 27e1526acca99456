/*
 * Runs the startup screen, which shows the system language, a waiting message and the app version.
 * After a short delay it loads the saved games, picks the current one and runs a chain of save
 * migrations keyed on versionNumberCode. After a second delay it logs the app start, translates
 * labels on first play, resets per-session counters and loads scene 1 asynchronously. Each
 * migration writes through SaveLoad.SaveUpdate only inside its own version check, so running the
 * chain again on an up-to-date save changes nothing. TranslateGame fills the player's label
 * strings and copies some of them into name arrays before a full SaveLoad.Save.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase;
using Firebase.Database;
using System;

namespace Player
{
    /// <summary>
    /// Translate, called below without a receiver, is not declared in this class, so it comes from
    /// the MonoTranslator base.
    /// </summary>
    public class PreLoad : MonoTranslator
    {
        public float dT;
        public Text loadingText, languageText, versionText;
        bool start = true;

        private void Start()
        {
            // Shown before any save is loaded, so this is the device language, not the player's
            // stored choice.
            languageText.text = Application.systemLanguage.ToString();
            loadingText.text = "Translating... Please wait few seconds";
            versionText.text = Application.version;
            // The coroutine is started by its name as a string, so renaming TranslateGameRoutine
            // breaks startup without any compile error.
            StartCoroutine("TranslateGameRoutine");
        }
        /// <summary>
        /// Resets the rating-prompt state for saves older than 125. For example, a save at code 120
        /// gets arePlayerRate false, tryRate 0 and code 125, and a later call skips the whole
        /// block.
        /// </summary>
        public void Update125()
        {
            if (Game.current.player.versionNumberCode < 125)
            {
                Game.current.player.arePlayerRate = false;
                Game.current.player.tryRate = 0;
                Game.current.player.versionNumberCode = 125;
                SaveLoad.SaveUpdate();
            }
        }
        /// <summary>
        /// Sets pointsDestroy to 40 once. It is called after Update126 in the chain, so a save at
        /// 125 gets the 126 changes first.
        /// </summary>
        public void Update134()
        {
            if (Game.current.player.versionNumberCode < 134)
            {
                Game.current.player.pointsDestroy = 40f;
                Game.current.player.versionNumberCode = 134;
                SaveLoad.SaveUpdate();
            }
        }
        /// <summary>
        /// Rebuilds highScoreLevel with eight slots but fills only indices 0 to 2, and slots 3 to 7
        /// stay 0. All four per-car point arrays need at least three entries.
        /// </summary>
        public void Update126()
        {
            if (Game.current.player.versionNumberCode < 126)
            {
                Player player = Game.current.player;
                player.highScoreLevel = new int[8];
                for (int i = 0; i < 3; i++)
                {
                    // Each level's high score is the best of the four cars on that level. For
                    // example, orc 10, girl 40, truck 5 and fusca 0 gives 40.
                    player.highScoreLevel[i] = Mathf.Max(player.orcPoints[i], player.girlPoints[i], player.truckPoints[i], player.fuscaPoints[i]);
                    Game.current.player.versionNumberCode = 126;
                    SaveLoad.SaveUpdate();
                }
            }
        }
        /// <summary>
        /// Grants the reward flag and clears the stored name and id for older saves.
        /// </summary>
        public void Update136()
        {
            if (Game.current.player.versionNumberCode < 136)
            {
                Player player = Game.current.player;
                player.reward = true;
                player.userName = string.Empty;
                player.userId = string.Empty;
                // firstTimePlay ends up equal to firstLoginPlayer. A player who already went
                // through TranslateGame, which clears firstLoginPlayer, is not treated as new
                // again.
                if (!player.firstLoginPlayer)
                {
                    player.firstTimePlay = false;
                }
                else
                {
                    player.firstTimePlay = true;
                }
                Game.current.player.versionNumberCode = 137;
                SaveLoad.SaveUpdate();
            }
        }
        /// <summary>
        /// Unlocks the levels at indices 1 and 2. levelEnabled must have at least three entries.
        /// </summary>
        public void Update141()
        {
            if (Game.current.player.versionNumberCode < 141)
            {
                Player player = Game.current.player;
                player.levelEnabled[1] = true;
                player.levelEnabled[2] = true;
                Game.current.player.versionNumberCode = 141;
                SaveLoad.SaveUpdate();
            }
        }
        /// <summary>
        /// Reads Game.current throughout, so it must run only after TranslateGameRoutine has loaded
        /// or created a game.
        /// </summary>
        public void LateStart()
        {
            //send start log to firebase for analytics
            FireAdManager.Instance.LogEvent("app_start");
            UnityEngine.Analytics.Analytics.CustomEvent("app_start");
            if (Game.current.player.firstTimePlay)
            {
                Game.current.player.language = Application.systemLanguage.ToString();
                TranslateGame();
            }
            FireAdManager.Instance.OnlineList();
            // These run on every launch: timesLogin counts launches, and the ad counter and game
            // state restart from the menu.
            Game.current.player.timesLogin++;
            Game.current.player.timesToAds = 0;
            Game.current.player.gameState = GameState.Menu;
            Time.timeScale = 1f;
            Game.current.player.firstLoginDay = true;
            languageText.text = Game.current.player.English_Edition.ToUpperInvariant();
            loadingText.text = Game.current.player._Loading_.ToUpperInvariant();
            // Loads the scene at build index 1 asynchronously.
            SceneManager.LoadSceneAsync(1);
        }
        /// <summary>
        /// The 0.1 second wait lets Start finish and the first frame draw the waiting text before
        /// the blocking load.
        /// </summary>
        private IEnumerator TranslateGameRoutine()
        {
            yield return new WaitForSeconds(0.1f);
            Time.timeScale = 1f;
            SaveLoad.Load();
            // With no saves, a fresh Game named player1 is used, and the migrations below still
            // run against its starting versionNumberCode.
            if (SaveLoad.savedGames.Count == 0)
            {
                Game.current = new Game();
                Game.current.player.name = "player1";
            }
            else
            {
                SaveLoad.Load();
                // The loop leaves Game.current set to the last game in savedGames, so with several
                // saves only the final one is used.
                foreach (Game gameload in SaveLoad.savedGames)
                {
                    Game.current = gameload;
                }
            }
            // Order matters, because each step reads the versionNumberCode left by the one before.
            // For example, a save at 125 skips Update125, then Update126, 134, 136 and 141 each
            // run in turn.
            Update125();
            Update126();
            Update134();
            Update136();
            Update141();
            // The 0.5 second pause keeps the loading screen visible before LateStart starts the
            // scene load.
            yield return new WaitForSeconds(0.5f);
            LateStart();
        }

        /// <summary>
        /// Looks up each label by its key and stores the result on the player, so the translated
        /// text is saved with the game rather than looked up again each launch.
        /// </summary>
        public void TranslateGame()
        {
            Game.current.player.English_Edition = Translate("English_Edition");
            Game.current.player.Tap_To_Start = Translate("Tap_To_Start");
            Game.current.player._Loading_ = Translate("_Loading_");
            Game.current.player._Unlock_ = Translate("_Unlock_");
            Game.current.player._Coins_ = Translate("_Coins_");
            Game.current.player.Youwant = Translate("Youwant");
            Game.current.player._For_ = Translate("_For_");
            Game.current.player._Level_ = Translate("_Level_");
            Game.current.player.Next_Level = Translate("Next_Level");
            Game.current.player.Best_Score = Translate("Best_Score");
            Game.current.player.In_This_Car = Translate("In_This_Car");
            Game.current.player._Points_ = Translate("_Points_");
            Game.current.player.YouWantBuy = Translate("YouWantBuy");
            Game.current.player.HelmetText = Translate("HelmetText");
            Game.current.player.LifeText = Translate("LifeText");
            Game.current.player.FrictionText = Translate("FrictionText");
            Game.current.player._Boost_ = Translate("_Boost_");
            Game.current.player._Each_ = Translate("_Each_");
            Game.current.player._Stock_ = Translate("_Stock_");
            Game.current.player._Amount_ = Translate("_Amount_");
            Game.current.player._Price_ = Translate("_Price_");
            Game.current.player.Get_Coins = Translate("Get_Coins");
            Game.current.player._Car_ = Translate("_Car_");
            Game.current.player._Stage_ = Translate("_Stage_");
            Game.current.player._Music_ = Translate("_Music_");
            Game.current.player._Effects_ = Translate("_Effects_");
            Game.current.player._On_ = Translate("_On_");
            Game.current.player._Off_ = Translate("_Off_");
            Game.current.player._Language_ = Translate("_Language_");
            Game.current.player._About_ = Translate("_About_");
            Game.current.player._Rate_ = Translate("_Rate_");
            Game.current.player._Achievements_ = Translate("_Achievements_");
            Game.current.player._Statistics_ = Translate("_Statistics_");
            Game.current.player._Help_ = Translate("_Help_");
            Game.current.player.Exit_Game = Translate("Exit_Game");
            Game.current.player.Coins_Collected = Translate("Coins_Collected");
            Game.current.player.Bronze_Coins = Translate("Bronze_Coins");
            Game.current.player.Silver_Coins = Translate("Silver_Coins");
            Game.current.player.Gold_Coins = Translate("Gold_Coins");
            Game.current.player.Red_Coins = Translate("Red_Coins");
            Game.current.player.Blue_Coins = Translate("Blue_Coins");
            Game.current.player.Total_Gold_Collected = Translate("Total_Gold_Collected");
            Game.current.player.Times_Die = Translate("Times_Die");
            Game.current.player.Helmet_Use = Translate("Helmet_Use");
            Game.current.player.Extra_Life_Use = Translate("Extra_Life_Use");
            Game.current.player.Times_Reborn = Translate("Times_Reborn");
            Game.current.player.Head_Hit = Translate("Head_Hit");
            Game.current.player.Body_Hit = Translate("Body_Hit");
            Game.current.player.Wheel_Hit = Translate("Wheel_Hit");
            Game.current.player.Travelled_Distance = Translate("Travelled_Distance");
            Game.current.player.Driving_Time = Translate("Driving_Time");
            Game.current.player.Candy_Mountains = Translate("Candy_Mountains");
            Game.current.player.The_Garden = Translate("The_Garden");
            Game.current.player.Dark_Mountains = Translate("Dark_Mountains");
            Game.current.player.The_Monster_Truck = Translate("The_Monster_Truck");
            Game.current.player.The_Girl = Translate("The_Girl");
            Game.current.player.The_Orc = Translate("The_Orc");
            Game.current.player.The_Fusca = Translate("The_Fusca");
            Game.current.player._Helmet_ = Translate("_Helmet_");
            Game.current.player.Second_Life = Translate("Second_Life");
            Game.current.player.Super_Friction = Translate("Super_Friction");
            Game.current.player.RebornText = Translate("RebornText");
            Game.current.player._Continue_ = Translate("_Continue_");
            Game.current.player._Watch_ = Translate("_Watch_");
            Game.current.player._Score_ = Translate("_Score_");
            Game.current.player._Highscore_ = Translate("_Highscore_");
            Game.current.player._Paused_ = Translate("_Paused_");
            Game.current.player._Exit_ = Translate("_Exit_");
            Game.current.player._Restart_ = Translate("_Restart_");
            Game.current.player._Speed_ = Translate("_Speed_");
            Game.current.player.Help_Menu = Translate("Help_Menu");
            // The arrays are filled after the single labels so they copy the new values. The car
            // order is orc, girl, monster truck, fusca, and the arrays need at least four, three
            // and three slots.
            Game.current.player.carNameTranslate[0] = Game.current.player.The_Orc;
            Game.current.player.carNameTranslate[1] = Game.current.player.The_Girl;
            Game.current.player.carNameTranslate[2] = Game.current.player.The_Monster_Truck;
            Game.current.player.carNameTranslate[3] = Game.current.player.The_Fusca;
            Game.current.player.levelNameTranslate[0] = Game.current.player.Candy_Mountains;
            Game.current.player.levelNameTranslate[1] = Game.current.player.The_Garden;
            Game.current.player.levelNameTranslate[2] = Game.current.player.Dark_Mountains;
            Game.current.player.boostNameTranslate[0] = Game.current.player._Helmet_;
            Game.current.player.boostNameTranslate[1] = Game.current.player.Second_Life;
            Game.current.player.boostNameTranslate[2] = Game.current.player.Super_Friction;
            // Clearing firstLoginPlayer and then saving makes a later Update136 set firstTimePlay
            // to false for this save.
            Game.current.player.firstLoginPlayer = false;
            SaveLoad.Save();
        }        
    }
}
