/*
 * Keeps a 32-card deck in FCards slots 1 to 32, with the remaining cards in the top FCount slots.
 * DropCard deals from slot 33 - FCount, and AddCard fills the next lower slot, which becomes the
 * new top. Shuffle reorders all slots without changing FCount. Init makes all 32 slots dealable
 * again without reordering them.
 */
using System;


namespace Marias.Game
{
	/// <summary>
	/// Class for one card pack.
	/// </summary>
	/// 

    public class TPack
    {
        private int FCount;
        private TPackCards FCards = new TPackCards();

        public TPack()
        {
            FCount = 32;
            Shuffle(true);
        }


        public TPack(int[] cards)
        {
            if (cards.Length != 32)
                throw new InvalidOperationException();

            // Added last to first, so FCards[i] receives cards[i - 1] and the first DropCard
            // returns cards[0].
            for (int i = 31; i >= 0; i--)
            {
                AddCard(cards[i]);
            }
        }


        /// <summary>
        /// Gets cards.
        /// </summary>

        public TPackCards Cards
        {
            get { return FCards; }
        }


        /// <summary>
        /// Shuffle cards.
        /// </summary>

        public void Shuffle(bool thoroughly)
        {
            if (thoroughly)
            {
                for (int i = 1; i <= 32; i++) FCards[i] = 0;

                // Puts the values 32 down to 1 into randomly chosen empty slots, retrying on
                // occupied ones, so each value from 1 to 32 appears once.
                int j = 32;
                while (j > 0)
                {
                    int p = Global.GetRand(1, 32);
                    if (FCards[p] == 0)
                    {
                        FCards[p] = j;
                        j--;
                    }
                }
            }
            else
            {
                for (int i = 1; i <= 32; i++) FCards[i] = i;
                ShuffleAndCut(15, 2, 10);
            }
        }

        private void ShuffleAndCut(int shuffles, int minThrow, int maxThrow)
        {
            for (int j = 1; j <= shuffles; j++)
            {
                int i = 0;
                TPackCards newCards = new TPackCards();

                while (i < 32)
                {
                    int randThrow = Global.GetRand(minThrow, maxThrow); // Throw random count of cards
                    if (i + randThrow > 32) randThrow = 32 - i;

                    // Each packet of randThrow cards taken from the front keeps its inner order
                    // but goes to the back of the new pack: a first packet of 3 lands in slots 30
                    // to 32.
                    for (int p = 1; p <= randThrow; p++)
                        newCards[32 - i - randThrow + p] = FCards[i + p];

                    i += randThrow;
                }
                FCards = newCards;
            }
        }

        /// <summary>
        /// Add card to pack.
        /// </summary>

        public void AddCard(int ACard)
        {
            if (FCount == 32) throw new InvalidOperationException();

            FCount++;
            // With FCount 1 this writes slot 32; with FCount 32, slot 1.
            FCards[32 - FCount + 1] = ACard;
        }


        /// <summary>
        /// Drop card from pack.
        /// </summary>
        
        public int DropCard()
        {
            if (FCount == 0) throw new InvalidOperationException();

            int i = FCards[32 - FCount + 1];
            FCount--;
            return i;
        }


        /// <summary>
        /// Init pack to initial state.
        /// </summary>

        public void Init()
        {
            FCount = 32;
        }
    }
}
