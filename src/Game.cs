using System;

namespace Player
{
    /// <summary>
    /// One saved game; a new game makes a new player.
    /// </summary>
    [Serializable]
    public class Game
    {
        public static Game current;
        public Player player = new Player();
    }
}
