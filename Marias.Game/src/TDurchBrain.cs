/*
 * Chooses a card for a TBrain player by scoring candidates: AttackMove and DefenceMove pass
 * weights and cards to the inherited TestPoints. They use the base class's suit queries together
 * with the helpers here. LongestCascadeSuit drives the attack. GotHint, GiveHint and DroppedInSuit
 * steer the defence; DroppedInSuit reads every card a player has put into FTricks.
 */
using System;

namespace Marias.Game
{
    class TDurchBrain : TBrain
    {

        public TDurchBrain(int AIndex)
            : base(AIndex)
        {
        }

        /// <summary>
        /// Longest suit to cascade.
        /// </summary>
        public int LongestCascadeSuit()
        {
            // Suit 0 means no suit qualified; AttackMove tests for it before using the result.
            int ASuit = 0;
            int ALarge = 0;

            // Only a strictly greater GotGotInSuit replaces the best, so on a tie the lower suit
            // number wins. For example, suits 2 and 4, both at 3 and both with a cascade, give 2.
            for (int i = 1; i <= 4; i++)
                if (GotGotInSuit(i) > ALarge)
                    if (GotCascadeInSuit(i)) 
                    {
                        ASuit = i;
                        ALarge = GotGotInSuit(i);
                    }
            return ASuit;    

        }


        /// <summary>
        /// Gets if has hint in suit
        /// </summary>

        public bool GotHint(int ASuit)
        {
            
            bool AResult = false;

            // Either check can set the result; the value-7 card counts only when UpperInSuit of
            // the suit has a value below 5.
            if (Down(CardI(ASuit, 8)) == FAlly) AResult = true;
            if (Down(CardI(ASuit, 7)) == FAlly)
                if (ValueI(UpperInSuit(ASuit)) < 5)
                    AResult = true;

            return AResult;
        }


        /// <summary>
        /// Gets if should give hint in suit.
        /// </summary>

        public bool GiveHint(int ASuit)
        {
            return (UpperMargin(ASuit) >= 2);
        }


        /// <summary>
        /// Get count of dropped cards in suit
        /// </summary>

        public int DroppedInSuit(int ASuit, int APlayer)
        {
            int j = 0;

            // Scans all three slots of every trick up to FTricks.Count, so cards of the current
            // trick are counted too.
            for (int i = 1; i <= FTricks.Count; i++)
                for (int x = 1; x <= 3; x++)
                    if (GetTrickCard(x, i).Holder == APlayer)
                        if (SuitI(GetTrickCard(x, i).Index) == ASuit)
                            j++;

            return j;
        }


        /// <summary>
        /// Attack move.
        /// </summary>

        public override void AttackMove()
        {
            // The cascade branch needs a qualifying suit with GotGotInSuit of 4 or more and
            // GotSuit true; it then offers only that suit's UpperInSuit card.
            if ((LongestCascadeSuit() > 0) && (GotGotInSuit(LongestCascadeSuit()) >= 4) && (GotSuit(LongestCascadeSuit())))
            {
                TestPoints(100, UpperInSuit(LongestCascadeSuit()));
            }
            else
            {
                for (int j = 1; j <= 4; j++) 
                {
                    int k = 0;

                    if (!GotSuit(j)) { }
                    else
                    {
                        k += 10;
                        if (GotCascadeInSuit(j)) k += 10;
                        if (GotUpperNotDown(j)) k += 10;
                        // Example: a held suit with a cascade, GotUpperNotDown false, UpperMargin
                        // 1 and GotInSuit 2 scores 10 + 10 + (1 + 2) * 5 = 35.
                        k += (UpperMargin(j) + GotInSuit(j))*5;

                        TestPoints(k, UpperInSuit(j));
                    }
                }
            }
        }
        

        
        /// <summary>
        /// Defence move.
        /// </summary>

        public override void DefenceMove()
        {
            int c;

            FPoints = 0;
            // c is the led card; the first two branches below work only in its suit.
            c = GetTrickCard(1).Index;

            if (FLegalMoves.KeepKill > 0)
            {
                TestPoints(1000, UpperInSuit(SuitI(c)));
            }
            else if (FLegalMoves.KeepSuit > 0)
            {
                TestPoints(100, LowerInSuit(SuitI(c)));
                if (GotHint(SuitI(c)) || GiveHint(SuitI(c))) TestPoints(1000, UpperInSuit(SuitI(c)));
            }
            else
            {
                // Reached when neither KeepKill nor KeepSuit is positive. Each legal card is
                // scored by its own suit s, with cU the UpperInSuit and cL the LowerInSuit card of
                // that suit.
                for (int j = 1; j <= FLegalMoves.Count; j++)
                {
                    // Bez keepKill hraje nejmensi karta!

                    int c1 = FLegalMoves.Cards[j];
                    int cU = UpperInSuit(SuitI(c1));    // Doporucovana karta
                    int cL = LowerInSuit(SuitI(c1));    // Sedma
                    int s = SuitI(c1);

                    TestPoints(10, cL);                 // Seda

                    // In this case the card gets only the base 10 on cL.
                    if (GotUpperNotDown(s) && (!GotSuit(s, FAlly) && GotOthersInSuit(s) > 0))
                    {
                        // Nedavame hint
                    }
                    else
                    {
                        TestPoints(15, cL);

                        if (GiveHint(s)) TestPoints(200, cU);
                        if (GotHint(s)) TestPoints(190, cU);
                        if (!GotSuit(s, FEnemy)) TestPoints(180, cU);

                        if (!GotUpperNotDown(s))
                        {
                            // Example for the value limits: with GotGotInSuit 2 and UpperInSuit
                            // value 6, 6 < 7 holds and cU gets 170; with value 7 it does not.
                            if (LowerGaps(s) == 0) TestPoints(170, cU);
                            if (GotGotInSuit(s) == 1) TestPoints(170, cU);
                            if ((GotGotInSuit(s) == 2) && (ValueI(UpperInSuit(s)) < 7)) TestPoints(170, cU);
                            if ((GotGotInSuit(s) == 3) && (ValueI(UpperInSuit(s)) < 6)) TestPoints(170, cU);
                        }

                        if (GotUpperNotDown(s) && (GotInSuit(s) > 1)) TestPoints(160, cL);

                        if (!GotUpperNotDown(s))
                        {
                            // Each continue here ends this card's scoring at once, so the 125, 130
                            // and 20 weights below are not given.
                            if (GotJ(s) && !GotQ(s) && !GotK(s) && !GotA(s) && (GotGotInSuit(s) == 4) && (DroppedInSuit(s, FAlly) == 0)) continue;
                            if ((GotQ(s)) && !GotK(s) && !GotA(s))
                            {
                                if ((GotGotInSuit(s) == 4) && !(DroppedInSuit(s, FAlly) > 1)) continue;
                                if ((GotGotInSuit(s) == 3) && !(DroppedInSuit(s, FAlly) > 2)) continue;
                            }
                            TestPoints(125, cL);
                            // Reached after the 125 weight, so this continue withholds only the
                            // 130 and 20 weights.
                            if ((GotK(s)) && !GotA(s) && (GotGotInSuit(s) == 2) && (DroppedInSuit(s, FAlly) < 4)) continue;
                            TestPoints(130, cL);
                        }

                        // Gives 20 unless cL has value 8; any continue above skips it.
                        if (ValueI(cL) < 8) TestPoints(20, cL);
                    }
                }
            }
        }

    }
}
