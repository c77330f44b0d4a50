/*
 * Base for a computer player's choice of move. The six-argument Init stores this player's view of
 * the deal (card table, game mode, trump suit, buyer, trick history and flek) and works out
 * whether the player is the buyer or a defender with an ally. SelectMove then finds the legal
 * moves and calls AttackMove or DefenceMove, which subclasses override to score candidates through
 * TestPoints; the best survivor, held in FCard, is returned. The other methods answer questions
 * over FCards and FTricks, such as which cards are still out, which are held, and whether a suit
 * can be run without losing a trick.
 */
using System;

namespace Marias.Game
{
	public class TBrain
	{
		protected int FIndex;
		protected int FBuyer;
		/// <summary>
		/// FPost is this player's seat relative to the buyer: 1 for the buyer, 2 for the next
		/// player after the buyer, 3 for the other defender.
		/// </summary>
		protected int FPost;
		protected int FAlly;
		protected int FEnemy;
		protected TLegalMoves FLegalMoves;
		protected TCards FCards;
		protected TGameMode FMode;
		protected int FTrumps;
		protected TGameFlek FFlek;
		protected TTricks FTricks;
		/// <summary>
		/// Best score so far and its card; Init resets them and TestPoints updates them.
		/// </summary>
		protected int FPoints;
		protected int FCard;
		public TBrain(int AIndex)
		{
			FIndex = AIndex;
			FLegalMoves = new TLegalMoves(AIndex);
		}

		/// <summary>
		/// Thin wrappers over Global, so subclasses can call the card helpers directly.
		/// </summary>
		public int Next(int APlayer)
		{
			return Global.Next(APlayer);
		}

		public int GetRand(int AMin, int AMax)
		{
			return Global.GetRand(AMin, AMax);
		}

		public int GoodValue(int ACard)
		{
			return Global.GoodValue(ACard);
		}

		public int GoodOrder(int ACard)
		{
			return Global.GoodOrder(ACard);
		}

		public int SuitI(int ACard)
		{
			return Global.SuitI(ACard);
		}

		public int ValueI(int ACard)
		{
			return Global.ValueI(ACard);
		}

		public bool IsSharp(int ACard)
		{
			return Global.IsSharp(ACard);
		}

		public int CardI(int ASuit, int AValue)
		{
			return Global.CardI(ASuit, AValue);
		}

		public void Init(TGameMode AMode, int ATrumps)
		{
			FMode = AMode;
			FTrumps = ATrumps;
		}

		public void Init(TCards ACards, TGameMode AMode, int ATrumps)
		{
			FCards = ACards;
			FMode = AMode;
			FTrumps = ATrumps;
		}

		/// <summary>
		/// Seat roles: the buyer has no ally or enemy. For a defender the enemy is the buyer, and
		/// the ally is the other defender, found with Next from the buyer's seat. Mode and trump
		/// are stored through the shorter Init.
		/// </summary>
		public void Init(TCards ACards, TGameMode AMode, int ATrumps, int ABuyer, TGameFlek AFlek, TTricks ATricks)
		{
			Init(AMode, ATrumps);
			FAlly = 0;
			FEnemy = 0;
			if (ABuyer == FIndex) FPost = 1;
			else if (Next(ABuyer) == FIndex)
			{
				FPost = 2;
				FAlly = Next(Next(ABuyer));
				FEnemy = ABuyer;
			}
			else
			{
				FPost = 3;
				FAlly = Next(ABuyer);
				FEnemy = ABuyer;
			}
			FBuyer = ABuyer;
			FCards = ACards;
			FFlek = AFlek;
			FTricks = ATricks;
			FPoints = 0;
			FCard = 0;
		}

		/// <summary>
		/// Illegal cards are ignored. A legal card replaces the current best when ten times its
		/// score beats a random threshold drawn from GetRand around ten times the best score, so
		/// near-equal scores are picked with some randomness rather than by order of testing.
		/// </summary>
		public void TestPoints(int APoints, int ACard)
		{
			if (!FLegalMoves.IsLegal(ACard))
				return;

			if (APoints * 10 > GetRand(FPoints * 10 - 10, FPoints * 10 + 10))
			{
				FPoints = APoints;
				FCard = ACard;
			}
		}

		/// <summary>
		/// In good modes, orders and values convert through GoodValue and GoodOrder; otherwise both
		/// directions go through ValueI.
		/// </summary>
		public int ValueOfOrder(int AOrder)
		{
			if (FMode.IsGood) return GoodValue(AOrder);
			else return ValueI(AOrder);
		}

		public int OrderOfValue(int AValue)
		{
			if (FMode.IsGood) return GoodOrder(AValue);
			else return ValueI(AValue);
		}

		public TCard GetTrickCard(int ACard)
		{
			return GetTrickCard(ACard, 0);
		}

		/// <summary>
		/// ATrick 0 means the latest trick.
		/// </summary>
		public TCard GetTrickCard(int ACard, int ATrick)
		{
			if (ATrick == 0)
				ATrick = FTricks.Count;
			return FTricks.GetTrick(ATrick).Cards[ACard];
		}

		public void GetTrickCards(int ATrick, out TCard c1, out TCard c2)
		{
			c1 = FTricks.GetTrick(ATrick).Cards[1];
			c2 = FTricks.GetTrick(ATrick).Cards[2];
		}

		public void GetTrickCards(int ATrick, out TCard c1, out TCard c2, out TCard c3)
		{
			c1 = FTricks.GetTrick(ATrick).Cards[1];
			c2 = FTricks.GetTrick(ATrick).Cards[2];
			c3 = FTricks.GetTrick(ATrick).Cards[3];
		}

		public int GetOrderInTrick(int APlayer, int ATrick)
		{
			if (ATrick == 0)
				ATrick = FTricks.Count;
			return FTricks.OrderInTrick(APlayer, ATrick);
		}

		/// <summary>
		/// Counts this player's cards in the suit that are still in hand or already played to a
		/// trick.
		/// </summary>
		public int SuitLength(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
			{
				TCard LCard = FCards[CardI(ASuit, i)];
				if (LCard.Holder == FIndex)
					if ((LCard.State == CardState.stInHand) || (LCard.State == CardState.stInTrick))
						LResult++;
			}
			return LResult;
		}

		/// <summary>
		/// Returns the holder of a card already in a trick or the talon, else 0; a nonzero result
		/// means the card is out of play.
		/// </summary>
		public int Down(int ACard)
		{
			int LResult = 0;
			if ((FCards[ACard].State == CardState.stInTrick) || (FCards[ACard].State == CardState.stInTalon))
				LResult = FCards[ACard].Holder;
			return LResult;
		}

		public int DownInSuit(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
				if (Down(CardI(ASuit, i)) > 0)
					LResult++;
			return LResult;
		}
		public int NotDownInSuit(int ASuit)
		{
			return 8 - DownInSuit(ASuit);
		}

		/// <summary>
		/// The loop runs upward through the orders and keeps the last match, so the result is the
		/// highest-order card of the suit still out, or 0 if all are down. The Lower variants loop
		/// downward to get the lowest card, and the InSuit and Legal variants run the same scan
		/// over cards that are held, or held and legal.
		/// </summary>
		public int UpperNotDown(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
				if (Down(CardI(ASuit, ValueOfOrder(i))) == 0)
					LResult = CardI(ASuit, ValueOfOrder(i));
			return LResult;
		}

		public int LowerNotDown(int ASuit)
		{
			int LResult = 0;
			for (int i = 8; i >= 1; i--)
				if (Down(CardI(ASuit, ValueOfOrder(i))) == 0)
					LResult = CardI(ASuit, ValueOfOrder(i));
			return LResult;
		}

		public int UpperInSuit(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
				if (Got(CardI(ASuit, ValueOfOrder(i))))
					LResult = CardI(ASuit, ValueOfOrder(i));
			return LResult;
		}

		public int LowerInSuit(int ASuit)
		{
			int LResult = 0;
			for (int i = 8; i >= 1; i--)
				if (Got(CardI(ASuit, ValueOfOrder(i))))
					LResult = CardI(ASuit, ValueOfOrder(i));
			return LResult;
		}

		public int UpperLegal(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
			{
				int LCard = CardI(ASuit, ValueOfOrder(i));
				if (Got(LCard) && FLegalMoves.IsLegal(LCard))
					LResult = LCard;
			}
			return LResult;
		}

		public int LowerLegal(int ASuit)
		{
			int LResult = 0;
			for (int i = 8; i >= 1; i--)
			{
				int LCard = CardI(ASuit, ValueOfOrder(i));
				if (Got(LCard) && FLegalMoves.IsLegal(LCard))
					LResult = LCard;
			}
			return LResult;
		}

		/// <summary>
		/// Searches tricks from the newest for one where the player, playing second or third to a
		/// lead in ASuit, played another suit, which shows the player is out of it; returns that
		/// card, or 0 if there is none.
		/// </summary>
		public int SlipInSuit(int ASuit, int APlayer)
		{
			int LResult = 0;
			for (int i = FTricks.Count; i >= 1; i--)
			{
				int LPlayer = GetOrderInTrick(APlayer, i);
				if ((LPlayer == 2) || (LPlayer == 3))
				{
					TCard LCard1 = GetTrickCard(1, i);
					TCard LCard2 = GetTrickCard(LPlayer, i);
					if ((SuitI(LCard1.Index) == ASuit) && (!(SuitI(LCard1.Index) == SuitI(LCard2.Index))))
					{
						LResult = LCard2.Index;
						return LResult;
					}
				}
			}
			return LResult;
		}

		public int UpperMargin(int ASuit)
		{
			return UpperMargin(ASuit, UpperNotDown(ASuit));
		}

		/// <summary>
		/// Counts cards still in play and held by others, from the highest card still out down to
		/// this player's lowest in the suit; returns 0 when the player lacks the suit.
		/// </summary>
		public int UpperGaps(int ASuit)
		{
			int LResult = 0;
			if (!GotSuit(ASuit))
				return LResult;
			else
			{
				for (int i = OrderOfValue(UpperNotDown(ASuit)); i >= OrderOfValue(LowerInSuit(ASuit)); i--)
					if (!Got(CardI(ASuit, ValueOfOrder(i))))
						if (Down(CardI(ASuit, ValueOfOrder(i))) == 0)
							LResult++;
				return LResult;
			}
		}

        /// <summary>
        /// Counts unplayed cards held by others, from the suit's card of value 1 up to the player's
        /// top card, by scanning card indices; this relies on a suit's cards being numbered
        /// consecutively.
        /// </summary>
        public int LowerGaps(int ASuit)
		{
			int LResult = 0;
			if (GotSuit(ASuit))
			{
				int LUpper = UpperInSuit(ASuit);
                for (int i = CardI(SuitI(LUpper), 1); i <= LUpper; i++)
                    if (Down(i) == 0 && !Got(i)) LResult++;
			}
			return LResult;
		}

		public bool IsA(int ACard)
		{
			return ValueI(ACard) == 8;
		}
		public bool IsX(int ACard)
		{
			return ValueI(ACard) == 4;
		}
		public bool IsK(int ACard)
		{
			return ValueI(ACard) == 7;
		}
		public bool IsQ(int ACard)
		{
			return ValueI(ACard) == 6;
		}

		/// <summary>
		/// Held means in hand and owned by this player; GotGot below checks only the holder,
		/// whatever the state.
		/// </summary>
		public bool Got(int ACard)
		{
			return (FCards[ACard].State == CardState.stInHand) && (FCards[ACard].Holder == FIndex);
		}
		public bool GotA(int ASuit)
		{
			return Got(CardI(ASuit, 8));
		}

		public bool GotK(int ASuit)
		{
			return Got(CardI(ASuit, 7));
		}
		public bool GotQ(int ASuit)
		{
			return Got(CardI(ASuit, 6));
		}
		public bool GotJ(int ASuit)
		{
			return Got(CardI(ASuit, 5));
		}

		public bool Got7(int ASuit)
		{
			return Got(CardI(ASuit, 1));
		}
		public int GotInSuit(int ASuit)
		{
			int LResult = 0;
			for (int i = 1; i <= 8; i++)
				if (Got(CardI(ASuit, i)))
					LResult++;
			return LResult;
		}

		public bool GotSuit(int ASuit)
		{
			return GotInSuit(ASuit) > 0;
		}


		/// <summary>
		/// Assumes the player holds the suit unless they have shown out of it or every remaining
		/// card is ours.
		/// </summary>
		public virtual bool GotSuit(int ASuit, int APlayer)
		{
			bool LResult = true;
			if (SlipInSuit(ASuit, APlayer) > 0)
				LResult = false;
			if (GotOthersInSuit(ASuit) == 0)
				LResult = false;
			return LResult;
		}

		/// <summary>
		/// Cards of the suit still in play that are not in this hand.
		/// </summary>
		public int GotOthersInSuit(int ASuit)
		{
			return NotDownInSuit(ASuit) - GotInSuit(ASuit);
		}
		public bool GotUpperNotDown(int ASuit)
		{
			bool LResult = false;
			if (UpperNotDown(ASuit) > 0)
				if (Got(UpperNotDown(ASuit)))
					LResult = true;
			return LResult;
		}

		/// <summary>
		/// The trump suit in a good mode can be run only when the margin covers all other cards;
		/// any other suit can also be run when it has no gaps. For example, margin 2 with 3 others
		/// and one gap fails, while margin 3 with 3 others passes.
		/// </summary>
		public bool GotCascadeInSuit(int ASuit)
		{
			int LMargin = UpperMargin(ASuit);
			int LOthers = GotOthersInSuit(ASuit);
			int LGaps = UpperGaps(ASuit);
			bool LResult = false;

            if (FMode.IsGood)
            {
                if (ASuit == FTrumps)
                    LResult = LMargin >= LOthers;
                else
                    LResult = (LGaps == 0) || (LGaps > 0 && !(LMargin < LOthers));
            }
            else
                LResult = (LGaps == 0) || (LGaps > 0 && !(LMargin < LOthers));
            return LResult;
        }

        /// <summary>
        /// True when every suit other than ASuit can be run.
        /// </summary>
        public bool GotCascadeInOthers(int ASuit)
        {
            bool LResult = true;
            for (int i = 1; i <= 4; i++)
                if (i != ASuit)
                    if (!GotCascadeInSuit(i))
                        LResult = false;
            return LResult;
        }

        /// <summary>
        /// The checks run in turn, so a later mode flag overrides an earlier result. Betl needs no
        /// lower gaps in any suit, and Durch needs a cascade in all four suits.
        /// </summary>
        public bool GotCascade()
        {
            bool LResult = false;
            if (FMode.IsGood)
            {
                if (GotCascadeInSuit(FTrumps) && GotCascadeInOthers(FTrumps))
                    LResult = true;
            }
            if (FMode.Betl)
            {
                LResult = true;
                for (int i = 1; i <= 4; i++)
                    if (LowerGaps(i) > 0)
                        LResult = false;
            }
            if (FMode.Durch)
            {
                LResult = true;
                for (int i = 1; i <= 4; i++)
                    if (!GotCascadeInSuit(i))
                        LResult = false;
            }
            return LResult;
        }

        public bool GotGot(int ACard)
        {
            return FCards[ACard].Holder == FIndex;
        }

        public int GotGotInSuit(int ASuit)
        {
            int LResult = 0;
            for (int i = 1; i <= 8; i++)
                if (GotGot(CardI(ASuit, i)))
                    LResult++;
            return LResult;
        }

        /// <summary>
        /// In good modes, a higher GoodOrder in the same suit wins, and a different suit wins only
        /// if it is trump; otherwise the first card stays. In other modes only a higher card index
        /// in the same suit wins, so an off-suit card never wins.
        /// </summary>
        public int GetWinner(int ACard1, int ACard2)
        {
            int LResult = ACard1;
            if (FMode.IsGood)
            {
                if (SuitI(ACard1) == SuitI(ACard2))
                {
                    if (GoodOrder(ACard1) < GoodOrder(ACard2))
                        LResult = ACard2;
                }
                else if (SuitI(ACard2) == FTrumps)
                    LResult = ACard2;
            }
            else
                if ((SuitI(ACard1) == SuitI(ACard2)) && (ACard1 < ACard2)) LResult = ACard2;
            return LResult;
        }

        /// <summary>
        /// Folds GetWinner over the trick's cards in play order and returns the holder of the
        /// winning card; an empty trick gives 0.
        /// </summary>
        public int GetTrickHolder(TTrick ATrick)
        {
            int LResult = 0;
            if (ATrick.Count == 1) LResult = ATrick.Cards[1].Holder;
            else if (ATrick.Count > 1)
            {
                LResult = ATrick.Cards[1].Holder;
                int LWinner = GetWinner(ATrick.Cards[1].Index, ATrick.Cards[2].Index);
                if (LWinner == ATrick.Cards[2].Index)
                    LResult = ATrick.Cards[2].Holder;
                if (ATrick.Count == 3)
                {
                    LWinner = GetWinner(LWinner, ATrick.Cards[3].Index);
                    if (LWinner == ATrick.Cards[3].Index)
                        LResult = ATrick.Cards[3].Holder;
                }
            }
            return LResult;
        }

        /// <summary>
        /// FLegalMoves is refreshed before the strategy runs, since TestPoints consults it. The
        /// base AttackMove and DefenceMove do nothing, so FCard then stays as Init left it.
        /// </summary>
        public int SelectMove()
        {
            FLegalMoves.Find(FCards, FMode, FTrumps, FBuyer, FTricks);
            if (FBuyer == FIndex) AttackMove();
            else DefenceMove();
            return FCard;
        }

        public virtual void AttackMove() {}

        public virtual void DefenceMove() {}

        /// <summary>
        /// Scans tricks from the newest and returns the player's most recent card in the suit, or
        /// 0.
        /// </summary>
        public int LastMoveInSuit(int APlayer, int ASuit)
        {
            int LResult = 0;
            for (int i = FTricks.Count; i >= 0; i--)
            {
                TCard LCard = FTricks.GetTrickCard(FTricks.OrderInTrick(APlayer, i), i);
                if (SuitI(LCard.Index) == ASuit)
                {
                    LResult = LCard.Index;
                    return LResult;
                }
            }
            return LResult;
        }

        public bool SuitMatch(int c1, int c2)
        {
            return SuitMatch(c1, c2, 0);
        }

        /// <summary>
        /// A c3 of 0 means only c1 and c2 are compared.
        /// </summary>
        public bool SuitMatch(int c1, int c2, int c3)
        {
            bool LResult = false;
            if (SuitI(c1) == SuitI(c2))
                if (c3 == 0) LResult = true;
                else LResult = SuitI(c1) == SuitI(c3);
            return LResult;
        }

        /// <summary>
        /// Sum of UpperMargin over the four suits.
        /// </summary>
        public int UpperMargin()
        {
            int LResult = 0;
            for (int i = 1; i <= 4; i++)
                LResult += UpperMargin(i);
            return LResult;
        }

        /// <summary>
        /// Walks down from AUpper's order, counting held cards and skipping cards already down, and
        /// stops at the first card held by someone else. For example, holding the two highest cards
        /// still out, with the next one down and the one after held elsewhere, gives 2.
        /// </summary>
        public int UpperMargin(int ASuit, int AUpper)
        {
            int LResult = 0;
            if (!GotSuit(ASuit))
                return LResult;
            else
            {
                for (int i = OrderOfValue(AUpper); i >= 1; i--)
                {
                    if (Got(CardI(ASuit, ValueOfOrder(i))))
                        LResult++;
                    else if (Down(CardI(ASuit, ValueOfOrder(i))) == 0)
                        return LResult;
                }
                return LResult;
            }
        }

        public bool Got8(int ASuit)
        {
            return Got(CardI(ASuit, 2));
        }
    }
}
