/*
 * Holds everything saved for one player: settings flags, game state, coins, prices and unlocks
 * indexed by car, stage or boost, statistics, achievement arrays, and the translated texts. Pay
 * and AddProgress are the only behaviour, and both only change fields.
 */
using System;

namespace Player
{
    /// <summary>
    /// The save data: progress, purchases, settings, statistics and the texts of the chosen language.
    /// </summary>
    [Serializable]
    public class Player
    {
        public int versionNumberCode;
        public string name;
        public string userName = string.Empty;
        public string userId = string.Empty;
        public string language = "English";
        public bool firstLoginPlayer = true;
        public bool firstTimePlay = true;
        public bool firstLoginDay;
        public bool music = true;
        public bool effects = true;
        public bool showAds = true;
        public bool reward;
        public bool arePlayerRate;
        public int tryRate;

        public GameState gameState;
        public PlayerState playerState;
        public Vehicle vehicle;
        public int currentVehicle;
        public int currentLevel;
        /// <summary>
        /// One sub-level counter per stage, each starting at 1.
        /// </summary>
        public int[] currentSubLevel = { 1, 1, 1 };
        public BoostState slot1;
        public BoostState slot2;

        public int coins = 200;
        public int rewardCoins = 50;
        /// <summary>
        /// Indexed in Vehicle order; car 0 costs nothing and is the only one enabled at the start.
        /// </summary>
        public int[] priceVehicle = { 0, 500, 1000, 2000 };
        public int[] priceLevel = { 0, 300, 600 };
        /// <summary>
        /// Indexed by boostSprite index, which is the BoostState value minus one.
        /// </summary>
        public int[] priceBoost = { 50, 100, 75 };
        public int[] boostStock = { 1, 1, 1 };
        public bool[] vehicleEnabled = { true, false, false, false };
        public bool[] levelEnabled = { true, false, false };

        public int score;
        public int bestScore;
        public int levelCoins;
        public int[] orcPoints = new int[3];
        public int[] girlPoints = new int[3];
        public int[] truckPoints = new int[3];
        public int[] fuscaPoints = new int[3];
        public int[] highScoreLevel = new int[8];
        public float[] colorDraw = new float[4];
        public float pointsDestroy;
        public float speed;
        public float maxMotorBack = 1000f;
        public float maxMotorBackStage;

        public int timesLogin;
        public int timesToAds;
        public int totalTimesAds = 3;
        public int timesAdmobInter;
        public int timesUnityVideo;
        public int timesUnityRewarded;
        public int timesUnityReborn;
        public int totalCoinsCollected;
        public int totalGoldCollected;
        public int bronzeCoins;
        public int silverCoins;
        public int goldCoins;
        public int redCoins;
        public int blueCoins;
        public int timesDie;
        public int timesHelmet;
        public int timesExtraLife;
        public int totalReborn;
        public int hitHead;
        public int hitBody;
        public int hitWheel;
        public float totalDistance;
        public float totalMinutesPlaying;
        /// <summary>
        /// Fifteen entries, one per NameAchievements value, in the same order as
        /// AchievementsManager.goals.
        /// </summary>
        public int[] achievementProgress = new int[15];
        public bool[] achievementDone = new bool[15];

        public string[] carNameTranslate = new string[4];
        public string[] levelNameTranslate = new string[3];
        public string[] boostNameTranslate = new string[3];
        public string English_Edition, Tap_To_Start, _Loading_, _Unlock_, _Coins_, Youwant, _For_, _Level_, Next_Level,
            Best_Score, In_This_Car, _Points_, YouWantBuy, HelmetText, LifeText, FrictionText, _Boost_, _Each_, _Stock_,
            _Amount_, _Price_, Get_Coins, _Car_, _Stage_, _Music_, _Effects_, _On_, _Off_, _Language_, _About_, _Rate_,
            _Achievements_, _Statistics_, _Help_, Exit_Game, Coins_Collected, Bronze_Coins, Silver_Coins, Gold_Coins,
            Red_Coins, Blue_Coins, Total_Gold_Collected, Times_Die, Helmet_Use, Extra_Life_Use, Times_Reborn, Head_Hit,
            Body_Hit, Wheel_Hit, Travelled_Distance, Driving_Time, Candy_Mountains, The_Garden, Dark_Mountains,
            The_Monster_Truck, The_Girl, The_Orc, The_Fusca, _Helmet_, Second_Life, Super_Friction, RebornText,
            _Continue_, _Watch_, _Score_, _Highscore_, _Paused_, _Exit_, _Restart_, _Speed_, Help_Menu;

        /// <summary>
        /// Takes the price when the coins cover it; otherwise takes nothing and refuses.
        /// </summary>
        public bool Pay(int price)
        {
            // With 200 coins, Pay(300) returns false and leaves 200, while Pay(200) returns true
            // and leaves 0.
            if (coins < price)
            {
                return false;
            }
            coins -= price;
            return true;
        }

        public void AddProgress(NameAchievements achievement)
        {
            // This only counts a step. Announcing the achievement needs a separate call to
            // AchievementsManager.ListenerAchievements, which compares the count with its goal.
            achievementProgress[(int)achievement]++;
        }
    }
}
