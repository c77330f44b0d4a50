using System;


namespace Marias.Game
{
	/// <summary>
	/// Single trick in game.
	/// </summary>

    public class TTrick
    {
        private int FCount;


        /// <summary>
        /// Get first card
        /// </summary>

        public int First
        {
            get { return FFirst; }
        }


        /// <summary>
        /// Gets and sets trick holder.
        /// </summary>

        public int Holder
        {
            get { return FHolder; }
            set { FHolder = value; }
        }


        /// <summary>
        /// Gets trick's cards count
        /// </summary>

        public int Count
        {
            get { return FCount; }
        }


        /// <summary>
        /// Gets sharps count in trick
        /// </summary>

        public int Sharps
        {
            get { return GetSharps(); }
        }


        public TTrickCards Cards
        {
            get { return FCards; }
        }


        /// <summary>
        /// Init trick to initial state.
        /// </summary>

        public void Init()
        {
            FCards = new TTrickCards();
            FCount = 0;
            FFirst = 0;
            FHolder = 0;
        }


        /// <summary>
        /// Get specific card in trick.
        /// </summary>

        public TCard GetCard(int AIndex)
        {
            return FCards[AIndex];
        }


        /// <summary>
        /// Add card to trick.
        /// </summary>

        public void AddCard(int ACard, int AHolder)
        {
            FCount++;
            if (FCount == 1) FFirst = ACard;
            FCards[FCount].Index = ACard;
            FCards[FCount].Holder = AHolder;
            // State 2 marks the card as played in a trick.
            FCards[FCount].State = 2;
        }


        /// <summary>
        /// Get sharps count.
        /// </summary>

        public int GetSharps()
        {
            int j = 0;
            for (int i = 1; i <= FCount; i++)
                if (Global.IsSharp(FCards[i].Index)) j++;
            return j;
        }


        /// <summary>
        /// Get specific player move.
        /// </summary>

        public int GetMove(int APlayer)
        {
            int i = 0;

            // Returns 0 when the player has not played in this trick yet.
            for (int j = 1; j <= FCount; j++)
                if (FCards[j].Holder == APlayer) i = FCards[j].Index;

            return i;
        }


        private TTrickCards FCards = new TTrickCards();
        private int FFirst = 0;
        private int FHolder = 0;
    }
}
