using System.Windows;

namespace Marias.Game
{
    public class Global
    {

        private static System.Random random = new System.Random();


        public static int GetRand(int AMin, int AMax)
        {
            // Random.Next excludes its upper bound, so the +1 makes AMax reachable.
            return random.Next(AMin, AMax+1);
        }

        /// <summary>
        /// Index of card from suit and value.
        /// </summary>

        public static int CardI(int ASuit, int AValue)
        {
            // Cards are numbered 1 to 32, eight per suit; suit 2 with value 3 gives 11.
            return (ASuit-1)*8+AValue;
        }


        /// <summary>
        /// Get suit from card
        /// </summary>

        public static int SuitI(int ACard)
        {
            // Inverse of CardI: card 11 gives suit (10 / 8) + 1, which is 2.
            return (ACard-1) / 8 + 1;
        }


        /// <summary>
        /// Get value from card
        /// </summary>

        public static int ValueI(int ACard)
        {
            // Card 11 gives value (10 % 8) + 1, which is 3.
            return (ACard-1) % 8 + 1;
        }


        /// <summary>
        /// Index of good order
        /// </summary>

        public static int GoodOrder(int ACard)
        {
            // Rank in normal play, where the ten sits just below the ace: value 4 maps to 7.
            int[] GoodOrders = { 1, 2, 3, 7, 4, 5, 6, 8 };
            return GoodOrders[ValueI(ACard)-1];
        }


        /// <summary>
        /// Index of good value
        /// </summary>

        public static int GoodValue(int ACard)
        {
            // Maps a rank position back to a value; it is the inverse of the GoodOrders table.
            int[] GoodValues = { 1, 2, 3, 5, 6, 7, 4, 8 };
            return GoodValues[ValueI(ACard)-1];
        }


        /// <summary>
        /// Gets if card is sharp
        /// </summary>

        public static bool IsSharp(int ACard)
        {
            // Values 4 and 8, the ten and the ace, are the cards worth 10 points each.
            return (ValueI(ACard) == 4) || (ValueI(ACard) == 8);
        }


        /// <summary>
        /// Get next player
        /// </summary>

        public static int Next(int APlayer)
        {
            // Cycles 1 to 2 to 3 and back to 1; the result is meaningful only for players 1 to 3.
            return (APlayer % 3) + 1;
        }


        /// <summary>
        /// Get card symbol
        /// </summary>

        public static string GetCardSymbol(int ACard)
        {
            // 0 marks an empty slot rather than a card.
            if (ACard == 0) return "0";
            string AStr = string.Empty;

            switch (SuitI(ACard))
            {
                case 1: AStr = "Č"; break;
                case 2: AStr = "K"; break;
                case 3: AStr = "Z"; break;
                case 4: AStr = "Ž"; break;
            }
            switch (ValueI(ACard))
            {
                case 1: AStr += "7"; break;
                case 2: AStr += "8"; break;
                case 3: AStr += "9"; break;
                case 4: AStr += "X"; break;
                case 5: AStr += "Sp"; break;
                case 6: AStr += "Sv"; break;
                case 7: AStr += "K"; break;
                case 8: AStr += "E"; break;
            }
            return AStr;
        }
    }
}
