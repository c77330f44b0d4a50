using System;


namespace Marias.Game
{
	/// <summary>
	/// Class for handling talon.
	/// </summary>
	public class TTalon
	{
        private int FCount;
        private TTalonCards FCards = new TTalonCards();


        /// <summary>
        /// Gets talon count.
        /// </summary>

        public int Count
        {
            get { return FCount; }
        }


        /// <summary>
        /// Init talon to initial state.
        /// </summary>

        public void Init()
        {
            FCards = new TTalonCards();
            FCount = 0;
        }


        /// <summary>
        /// Add card to talon.
        /// </summary>

        public void AddCard(int ACard)
        {
            // The talon holds two slots, numbered 1 and 2.
            FCount++;
            FCards[FCount] = ACard;
        }


        /// <summary>
        /// Drop card from talon.
        /// </summary>

        public void DropCard(int ACard)
        {
            FCount--;
            // Removes ACard by moving slot 2 down when ACard was in slot 1; in either case slot 2
            // is cleared.
            if (FCards[1] == ACard) FCards[1] = FCards[2];
            FCards[2] = 0;
        }


        /// <summary>
        /// Find out if card is in talon.
        /// </summary>

        public bool IsTalon(int ACard)
        {
            return (FCards[1] == ACard) || (FCards[2] == ACard);
        }


        /// <summary>
        /// Get card in talon by index.
        /// </summary>

        public int GetCard(int Index)
        {
            return FCards[Index];
        }

	}
}
