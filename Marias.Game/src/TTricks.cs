using System;


namespace Marias.Game
{
	/// <summary>
	/// Collection of tricks.
	/// </summary>
	/// 

    public class TTricks
    {
        private int FCount;
        private int FCompass;
        private ArrayOf<TTrick> FTricks = new ArrayOf<TTrick>(10);

        public TTricks()
        {
            for (int i = 1; i <= 10; i++) FTricks[i] = new TTrick();
        }


        /// <summary>
        /// Gets and sets tricks count
        /// </summary>

        public int Count
        {
            get { return FCount; }
            set { FCount = value; }
        }


        /// <summary>
        /// Get compass position
        /// </summary>

        public int Compass
        {
            get { return FCompass; }
        }


        public int Position
        { get { return GetPosition(); } }


        /// <summary>
        /// Init tricks to initial state.
        /// </summary>

        public void Init()
        {
            for (int i = 1; i <= 10; i++)
                FTricks[i].Init();
            FCount = 0;
            // FCompass tracks the seat in the trick; 1 means a new trick is about to start.
            FCompass = 1;
        }


        /// <summary>
        /// Add card to tricks.
        /// </summary>

        public void AddCard(int ACard, int AHolder)
        {
            // The first card played opens trick 1; a full trick of 3 cards advances to the next.
            if (FCount == 0) // First trick
                FCount++;
            if (FTricks[FCount].Count == 3) // What a trick!
                FCount++;
            FCompass = Global.Next(FCompass);
            FTricks[FCount].AddCard(ACard, AHolder);
        }


        /// <summary>
        /// Get current trick
        /// </summary>
        /// 
        public TTrick GetTrick()
        {
            return GetTrick(0);
        }


        /// <summary>
        /// Get trick by index.
        /// </summary>

        public TTrick GetTrick(int AIndex)
        {
            TTrick AResult = null;

            if (AIndex == 0) AIndex = FCount;
            // Returns null before any card has been played.
            if (AIndex == 0) return AResult; // Nothing
            AResult = FTricks[AIndex];

            return AResult;
        }



        /// <summary>
        /// Get concrete card in trick.
        /// </summary>

        public TCard GetTrickCard(int ACard, int ATrick)
        {
            if (ATrick == 0) ATrick = FCount;
            return GetTrick(ATrick).Cards[ACard];
        }



        /// <summary>
        /// Holder player index in trick.
        /// </summary>

        public int GetTrickHolder(int ATrick)
        {
            return GetTrick(ATrick).Holder;
        }




        /// <summary>
        /// Current trick.
        /// </summary>

        public TTrick GetCurrentTrick()
        {
            return FTricks[FCount];
        }


        /// <summary>
        /// Get player's points from tricks.
        /// </summary>

        public int GetPoints(int APlayer)
        {
            int i = 0;

            for (int j = 1; j <= FCount; j++)
                if (FTricks[j].Holder == APlayer)

                {
                    i+= FTricks[j].Sharps*10;
                    // The last (tenth) trick is worth 10 extra points.
                    if (j == 10) i+= 10;
                }

            return i;
        }


        /// <summary>
        /// Get player's order in trick.
        /// </summary>

        public int OrderInTrick(int APlayer, int ATrick)
        {
            int j = 0;

            if (ATrick == 0) ATrick = FCount;
            for (int i = 1; i <= 3; i++)
                if (GetTrickCard(i, ATrick).Holder == APlayer) j = i;

            return j;
        }


        /// <summary>
        /// Down in trick.
        /// </summary>

        public int DownInTrick(int ACard)
        {
            int j = 0;

            for (int i = 1; i <= FCount; i++){
                for (int x = 1; x <= 3; x++)
                    if (GetTrickCard(x, i).Index == ACard)
                        j = i;
            }
            return j;
        }


        /// <summary>
        /// Down in order.
        /// </summary>

        public int DownInOrder(int ACard)
        {
            int j = 0;

            for (int i = 1; i <= FCount; i++){
                for (int x = 1; x <= 3; x++){
                    if (GetTrickCard(x, i).Index == ACard)
                        j = OrderInTrick(GetTrickCard(x, i).Holder, i);
                }
            }
            return j;
        }


        /// <summary>
        /// Get position.
        /// </summary>

        public int GetPosition()
        {
            if (FCompass == 1)
                return FCount + 1;
            else
                return FCount;
        }

    }
}
