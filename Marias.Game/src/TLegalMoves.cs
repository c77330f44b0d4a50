/*
 * Works out which cards one player may legally play into the current trick. Find builds a TBrain
 * for the player's hand, clears the list, and picks a rule by the player's position in the trick:
 * any card when leading, otherwise ClassicalSelect against the card to beat. In good modes it then
 * strips some cards from the result. KeepSuit and KeepKill record the suit to follow and the card
 * to beat.
 */
using System;
using System.Linq;

namespace Marias.Game
{
    public class TLegalMoves
    {
        private int FIndex;
        private int FCount, FKeepKill, FKeepSuit, FTrumps;
        /// <summary>
        /// 1-based list: AddLegalMove never writes slot 0, and deletes zero the slots past FCount.
        /// </summary>
        private THandCards FCards = new THandCards();
        private TGameMode FMode;
        private TBrain FBrain;

        public TLegalMoves(int AIndex)
        {
            FIndex = AIndex;
        }

        public int KeepSuit
        {
            get { return FKeepSuit; }
        }

        public int KeepKill
        {
            get { return FKeepKill; }
        }

        public int Count
        {
            get { return FCount; }
        }

        public THandCards Cards
        {
            get { return FCards; }
        }

        public void Init()
        {
            FCount = 0;
            FCards = new THandCards();
            FKeepKill = 0;
            FKeepSuit = 0;
        }

        public int GetCards(int AIndex)
        {
            return FCards[AIndex];
        }

        /// <summary>
        /// Appends after the last entry, so with FCount at 2 the card goes to slot 3. There is no
        /// duplicate check.
        /// </summary>
        public void AddLegalMove(int ACard)
        {
            FCount++;
            FCards[FCount] = ACard;
        }

        /// <summary>
        /// Shifts the later slots one place left and zeroes the freed last slot, so the list stays
        /// packed from index 1.
        /// </summary>
        public void DeleteLegalMove(int ACard)
        {
            for (int i = 1; i <= FCount; i++)
                if (FCards[i] == ACard)
                {
                    for (int j = i; j <= FCount - 1; j++) FCards[j] = FCards[j + 1];
                    FCards[FCount] = 0;
                    FCount--;
                }
        }

        /// <summary>
        /// Returns the lowest held card of ACard's suit that ranks above it, or 0. Good modes rank
        /// by GoodOrder and map back with GoodValue, and other modes rank by plain value. For
        /// example, a card of rank 5 makes it test ranks 6, 7 and 8 and stop at the first held one.
        /// </summary>
        public int FindHigherInSuit(int ACard)
        {
            int result = 0;
            if (FMode.IsGood)
            {
                for (int i = (Global.GoodOrder(ACard) + 1); i <= 8; i++)
                    if (FBrain.Got(Global.CardI(Global.SuitI(ACard), Global.GoodValue(i))))
                    {
                        return Global.CardI(Global.SuitI(ACard), Global.GoodValue(i));
                    }
            }
            else
            {
                for (int i = (Global.ValueI(ACard) + 1); i <= 8; i++)
                    if (FBrain.Got(Global.CardI(Global.SuitI(ACard), i)))
                    {
                        return Global.CardI(Global.SuitI(ACard), i);
                    }
            }
            return result;
        }

        /// <summary>
        /// Feeds each found card back in as the next card to beat, so every held higher card of the
        /// suit is added, lowest first.
        /// </summary>
        public void SelectHigherInSuit(int ACard)
        {
            int higher = ACard;
            while (FindHigherInSuit(higher) > 0)
            {
                higher = FindHigherInSuit(higher);
                AddLegalMove(higher);
            }
        }

        public void SelectAllInSuit(int ASuit)
        {
            for (int i = 1; i <= 32; i++)
                if (FBrain.Got(i))
                    if (Global.SuitI(i) == ASuit) AddLegalMove(i);
        }

        public void SelectAll()
        {
            for (int i = 1; i <= 32; i++)
                if (FBrain.Got(i)) AddLegalMove(i);
        }

        /// <summary>
        /// Tries the rules in order: beat ACard in its suit, else follow its suit, else in good
        /// modes play a trump, else play anything. KeepKill is set only when beating is required.
        /// </summary>
        public void ClassicalSelect(int ACard)
        {
            if (FindHigherInSuit(ACard) > 0)
            {
                SelectHigherInSuit(ACard);
                FKeepKill = ACard;
                FKeepSuit = Global.SuitI(ACard);
            }
            else
                if (FBrain.GotSuit(Global.SuitI(ACard)))
            {
                SelectAllInSuit(Global.SuitI(ACard));
                FKeepSuit = Global.SuitI(ACard);
            }
            else
                    if (FMode.IsGood && Global.SuitI(ACard) != FTrumps && FBrain.GotSuit(FTrumps))
            {
                SelectAllInSuit(FTrumps);
                FKeepSuit = FTrumps;
            }
            else SelectAll();
        }

        public void Find(TCards ACards, TGameMode AMode, int ATrumps, int ABuyer, TTricks ATricks)
        {
            int first;
            FBrain = new TBrain(FIndex);
            FBrain.Init(ACards, AMode, ATrumps);
            FTrumps = ATrumps;
            FMode = AMode;

            Init();

            // Compass 1 means this player leads, so any held card is legal, while 2 and 3 mean one
            // or two cards are already in the trick.
            if (ATricks.Compass == 1)
            {
                SelectAll();
            }
            else
            {
                first = ATricks.GetTrick().Cards[1].Index;
                if (ATricks.Compass == 2)
                {
                    ClassicalSelect(first);
                }
                else
                {
                    if (ATricks.Compass == 3)
                    {
                        int second = ATricks.GetTrick().Cards[2].Index;
                        // If both cards share a suit, the one to beat is whichever currently wins.
                        if (Global.SuitI(first) == Global.SuitI(second))
                        {
                            ClassicalSelect(FBrain.GetWinner(first, second));
                        }
                        else
                            if (AMode.IsGood && Global.SuitI(second) == ATrumps)
                        {
                            // The second card is a trump on a different led suit. Holding the led
                            // suit only forces following it, and otherwise the trump becomes the
                            // card to beat.
                            if (FBrain.GotSuit(Global.SuitI(first)))
                            {
                                SelectAllInSuit(Global.SuitI(first));
                                FKeepSuit = Global.SuitI(first);
                            }
                            else
                                ClassicalSelect(second);
                        }
                        else
                            ClassicalSelect(first);
                    }
                }
            }

            // Good modes drop the pairs found by GetCallKing. A player bound by a G7 or A7 bid,
            // for whom Got7 holds, also loses the value-1 trump while holding other trumps, or
            // while no suit is forced and ATricks.Count is below 9.
            if (AMode.IsGood)
            {
                ExcludeCallKings();
                if (
                   (AMode.G7 && (FIndex == ABuyer)) ||
                   (AMode.A7 && (FIndex == AMode.A7Buyer))
                   )
                    if (FBrain.Got7(ATrumps))
                        if (
                             (FBrain.GotInSuit(ATrumps) > 1)
                             ||
                             ((FKeepSuit == 0) && (ATricks.Count < 9))
                            )
                            DeleteLegalMove(Global.CardI(ATrumps, 1));
            }
        }

        /// <summary>
        /// Scans slots 1 to FCount, so an empty list makes every card illegal.
        /// </summary>
        public bool IsLegal(int ACard)
        {
            bool result = false;
            for (int i = 1; i <= FCount; i++)
                if (FCards[i] == ACard) result = true;
            return result;
        }

        /// <summary>
        /// Returns the value-7 card of ASuit only when both its value-6 and value-7 cards are
        /// currently legal, and otherwise 0.
        /// </summary>
        public int GetCallKing(int ASuit)
        {
            int b = 0;
            int r = 0;

            for (int i = 1; i <= FCount; i++)
            {
                if (FCards[i] == Global.CardI(ASuit, 6))
                    b++;
                if (FCards[i] == Global.CardI(ASuit, 7))
                {
                    b++;
                    r = FCards[i];
                }
            }

            return b == 2 ? r : 0;
        }
        /// <summary>
        /// For each of suits 1 to 4, only the value-7 card of such a pair is dropped, and the
        /// value-6 card stays legal.
        /// </summary>
        public void ExcludeCallKings()
        {
            for (int i = 1; i <= 4; i++)
                if (GetCallKing(i) > 0)
                    DeleteLegalMove(GetCallKing(i));
        }
    }
}
