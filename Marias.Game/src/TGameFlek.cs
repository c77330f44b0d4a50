/*
 * Mutable round state for game and seven; Init sets Round to 1, zeroes both counters and both
 * First values, and leaves only GameLine set among the four flags.
 */
namespace Marias.Game
{
    public class TGameFlek
    {
        public int Round;
        public int Game;
        public int Seven;
        public bool GameLine;
        public bool SevenLine;
        public bool GameFlek;
        public bool SevenFlek;
        public int GameFirst;
        public int SevenFirst;

        public void Init()
        {
            Round = 1;
            Game = 0;
            Seven = 0;
            GameLine = true;
            SevenLine = false;
            GameFlek = false;
            SevenFlek = false;
            GameFirst = 0;
            SevenFirst = 0;
        }
    }
}
