namespace Marias.Game
{
    /// <summary>
    /// Class for handling player's hand.
    /// </summary>

	public class THand
	{
        private int FIndex;
        private int FCount;
        private THandCards FCards;


        /// <summary>
        /// Gets hand's cards.
        /// </summary>

        public THandCards Cards
        {
            get { return FCards; }
        }


        /// <summary>
        /// Constructor
        /// </summary>

		public THand(int AIndex)
		{
            FIndex = AIndex;
            FCards = new THandCards();
		}


        /// <summary>
        /// Get cards count
        /// </summary>

        public int Count
        {
            get { return FCount; }
        }


        /// <summary>
        /// Init hand to initial state
        /// </summary>

        public void Init()
        {
            FCount = 0;
            FCards = new THandCards();
        }


        /// <summary>
        /// Get index of card
        /// </summary>

        public int GetIndex(int ACard)
        {
            // Slots run from 1 to 12, the largest a hand can hold; returns 0 when the card is
            // missing.
            for (int i = 1; i <= 12; i++) 
                if (FCards[i] == ACard) return i;
            return 0;
        }


        /// <summary>
        /// Pack cards
        /// </summary>

        public void Pack()
        {
            // Cards smaller to the left
            int j = 0;
            // After compaction, the slots past the new end keep stale copies; Count is what limits
            // reads.
            for (int i = 1; i <= 12; i++)
            {
                if (FCards[i] > 0)
                {
                    j++;
                    FCards[j] = FCards[i];
                }
            }
        }


        /// <summary>
        /// Switch cards
        /// </summary>

        public void SwitchCards(int AIndex1, int AIndex2)
        {
            int i = FCards[AIndex1];
            FCards[AIndex1] = FCards[AIndex2];
            FCards[AIndex2] = i;
        }


        /// <summary>
        /// Add card
        /// </summary>

        public void AddCard(int ACard)
        {
            // Slots are 1-based, so the first card goes to slot 1.
            FCount++;
            FCards[FCount] = ACard;
        }


        /// <summary>
        /// Drop card
        /// </summary>

        public void DropCard(int ACard)
        {
            // Dropping an absent card writes slot 0 yet still decrements the count.
            FCards[GetIndex(ACard)] = 0;
            FCount--;
            Pack();
        }



        private int SortedCard(int ACard, bool ADesc, bool ABad)
        {
            // Rank in normal play; in bad-order games the raw value is used instead.
            int i = Global.GoodOrder(ACard);
            if (ABad) i = Global.ValueI(ACard);
            if (ADesc) i = 9-i;
            // Suit stays the major key, so cards group by suit and then order by rank inside it.
            i = Global.CardI(Global.SuitI(ACard), i);
            return i;
        }



        /// <summary>
        /// Sort hand
        /// </summary>

        public void Sort(bool ADesc, bool ABad)
        {
            // Bubble sort

            for (int i = 1; i <= FCount-1; i++)
                for (int j = i+1; j <= FCount; j++)
                    if (SortedCard(FCards[i],ADesc,ABad) > SortedCard(FCards[j],ADesc,ABad))
                        SwitchCards(i,j);
        }



        /// <summary>
        /// Gets if hand has card
        /// </summary>

        public bool Got(int ACard)
        {
            // Only the first Count slots are searched, which ignores stale slots left by Pack.
            for (int i = 1; i <= FCount; i++)
                if (FCards[i] == ACard) return true;
            return false;
        }
        
	}
}
