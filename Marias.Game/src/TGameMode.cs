/*
 * Defines six mode codes in GameMode and keeps a mode in TGameMode as separate flags. SetNumber
 * turns a code into flags, and GetNumber, behind Number and IsGood, turns them back. A7, A100 and
 * their buyer fields sit beside the code, and that conversion does not touch them.
 */
namespace Marias.Game
{
    public class GameMode
    {
        public const int gmGame = 1;
        public const int gm7 = 2;
        public const int gm100 = 3;
        public const int gm107 = 4;
        public const int gmBetl = 5;
        public const int gmDurch = 6;
    }

    public class TGameMode
    {
        /// <summary>
        /// Each mt constant is only another name for a GameMode code, so both sets compare equal,
        /// e.g. mtGood100 == gm107 == 4.
        /// </summary>
        public const int mtGameClassic = GameMode.gmGame;
        public const int mtGameCompare = GameMode.gm7;
        public const int mtGood100no7 = GameMode.gm100;
        public const int mtGood100 = GameMode.gm107;
        public const int mtBetlCompare = GameMode.gmBetl;
        public const int mtDurchCompare = GameMode.gmDurch;

        public bool PayOffer;
        public bool G7;
        public bool G100;
        public bool Betl;
        public bool Durch;
        public bool A7;
        public bool A100;
        public int A7Buyer;
        public int A100Buyer;

        public void Init()
        {
            G7 = false;
            G100 = false;
            Betl = false;
            Durch = false;
            A7 = false;
            A100 = false;
            A7Buyer = 0;
            A100Buyer = 0;
            PayOffer = false;
        }

        public int Number
        {
            get { return GetNumber(); }
        }

        /// <summary>
        /// Betl takes precedence over durch, and both override the seven and hundred flags.
        /// Example: G7 and G100 together give 1 + 1 + 2 = 4.
        /// </summary>
        public int GetNumber()
        {
            int R;
            if (Betl) R = GameMode.gmBetl;
            else
                if (Durch) R = GameMode.gmDurch;
            else
            {
                R = GameMode.gmGame;
                if (G7) R++;
                if (G100) R += 2;
            }
            return R;
        }

        /// <summary>
        /// Clears the four mode flags before setting any, so no earlier mode survives; 1 or any
        /// code outside 2..6 leaves them all false, which GetNumber reads back as 1.
        /// </summary>
        public void SetNumber(int AValue)
        {
            G7 = false;
            G100 = false;
            Betl = false;
            Durch = false;
            if (AValue != GameMode.gmBetl && AValue != GameMode.gmDurch)
            {
                if (AValue == GameMode.gm7 || AValue == GameMode.gm107) G7 = true;
                if (AValue == GameMode.gm100 || AValue == GameMode.gm107) G100 = true;
            }
            else
            {
                if (AValue == GameMode.gmBetl) Betl = true;
                if (AValue == GameMode.gmDurch) Durch = true;
            }
        }

        /// <summary>
        /// False only when the flags give the betl or durch code; G7 and G100 alone never make it
        /// false.
        /// </summary>
        public bool IsGood
        {
            get { return Number != GameMode.gmBetl && Number != GameMode.gmDurch; }
        }
    }
}
