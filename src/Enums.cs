namespace Player
{
    public enum GameState
    {
        Menu,
        Run,
        GameOver,
    }

    public enum PlayerState
    {
        Normal,
        InvHead,
        InvBody,
        InvWheel,
        Invulnerable,
    }

    /// <summary>
    /// Null is 0, so the other values are one above their boostSprite index.
    /// </summary>
    public enum BoostState
    {
        Null = 0,
        Helmet = 1,
        SecondLife = 2,
        SuperFriction = 3,
    }

    /// <summary>
    /// The same order as carSprite and the per-car points.
    /// </summary>
    public enum Vehicle
    {
        Orc = 0,
        Girl = 1,
        Truck = 2,
        Fusca = 3,
    }

    public enum NameAchievements
    {
        Game_Over,
        Broken_Head,
        Helmet_Save,
        Extra_Life_Save,
        Crashed_Car,
        Flat_Tire,
        Bronze_Coin_Collector,
        Silver_Coin_Collector,
        Gold_Coin_Collector,
        Red_Coin_Collector,
        Blue_Coin_Collector,
        Coin_Collector,
        Stage_1_Professional,
        Stage_2_Professional,
        Stage_3_Professional,
    }
}
