/*
 * Chooses moves by issuing weighted TestPoints calls for cards picked from the holding and from
 * the history of finished tricks. The helper queries scan tricks 1 to FTricks.Count through
 * GetTrickCard and GetOrderInTrick, and they return 0 when nothing matches, so callers test them
 * with > 0. AttackMove and DefenceMove walk FLegalMoves and, for each card's suit, pass weights to
 * that suit's high or low card. FTricks.Compass, FPost and KeepSuit choose the branches. GotSuit
 * is overridden so that past tricks can mark the enemy as lacking a suit, which then feeds the
 * defence checks.
 */
using System;
using System.Linq;

namespace Marias.Game {
    class TBetlBrain : TBrain {
        public TBetlBrain(int AIndex) : base(AIndex) {
        }

        /// <summary>
        /// Walks the card's suit from one value below it down to value 1 and returns the first card
        /// that is neither held nor down, which is the highest such card under ACard. For a card of
        /// value 5 it checks values 4, 3, 2 and 1. It returns 0 when no card qualifies or when
        /// ACard has value 1.
        /// </summary>
        public int UnderNotDown(int ACard) {
            int result = 0;
            for (int j = ValueI(ACard) - 1; j >= 1; j--) {
                int c = CardI(SuitI(ACard), j);
                if (!Got(c) && Down(c) == 0) {
                    return c;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts at ACard's own value, not one above it, so ACard itself is returned when it is
        /// neither held nor down. Otherwise it returns the lowest qualifying card above it up to
        /// value 8, or 0.
        /// </summary>
        public int OverNotDown(int ACard) {
            int result = 0;
            for (int j = ValueI(ACard); j <= 8; j++) {
                int c = CardI(SuitI(ACard), j);
                if (!Got(c) && Down(c) == 0) {
                    return c;
                }
            }
            return result;
        }

        /// <summary>
        /// Only narrows the base answer: for FEnemy, past tricks can turn a true result into false,
        /// and once false it stays false for the rest of the loop.
        /// </summary>
        public override bool GotSuit(int ASuit, int APlayer) {
            bool result = base.GotSuit(ASuit, APlayer);
            if (result && APlayer == FEnemy) {
                    for (int i = 1; i <= FTricks.Count; i++) {
                        int c = GetTrickCard(1, i).Index;
                        int c2 = GetTrickCard(2, i).Index;
                        int c3 = GetTrickCard(3, i).Index;
                        // Handles the case where the enemy played third and the third card is in
                        // ASuit. If all three cards share that suit, the larger index of the first
                        // two is checked with UnderNotDown; if only the second card left the suit,
                        // the lead card is checked.
                        if (GetOrderInTrick(FEnemy, i) == 3 && SuitI(c3) == ASuit) {
                            if (SuitI(c) == SuitI(c2) && SuitI(c) == SuitI(c3)) if (UnderNotDown(Math.Max(c, c2)) == 0) result = false;//biggest is not in suit
                            if (SuitI(c) != SuitI(c2) && SuitI(c) == SuitI(c3)) if (UnderNotDown(c) == 0) result = false;//got a is or 10 is not in suit
                        }
                        // Handles the case where the enemy played second and followed a lead in
                        // ASuit; the lead card is checked the same way.
                        if (GetOrderInTrick(FEnemy, i) == 2 && SuitI(c2) == ASuit) {
                            if (SuitI(c) == SuitI(c2)) if (UnderNotDown(c) == 0) result = false;//got a is or 10 is not in suit
                        }
                    }
            }
            return result;
        }   

        public override void AttackMove() {
            // With KeepSuit set, only the kept suit is weighted: 100 goes to its UpperLegal card,
            // and 100 goes to its LowerLegal card as well when KeepKill is set and Compass is 2.
            if (FLegalMoves.KeepSuit > 0) {
                TestPoints(100, UpperLegal(FLegalMoves.KeepSuit));
                if (FLegalMoves.KeepKill > 0) if (FTricks.Compass == 2) TestPoints(100, LowerLegal(FLegalMoves.KeepSuit));
            }
            else {
                for (int i = 1; i <= FLegalMoves.Count; i++) {
                    int c = FLegalMoves.Cards[i];
                    int s = SuitI(c);
                    int hi = UpperInSuit(s);
                    // The weights accumulate across thresholds: LowerGaps 4 with DownInSuit 3
                    // yields calls of 10, 20, 30 and 40 on hi. Legal moves of the same suit repeat
                    // the same calls.
                    TestPoints(10, hi);
                    //good
                    if (LowerGaps(s) > 0) {
                        TestPoints(20, hi);
                        if (LowerGaps(s) >= 3) TestPoints(30, hi);
                        if (LowerGaps(s) >= 5) TestPoints(60, hi);
                        if (DownInSuit(s) >= 3) TestPoints(40, hi);
                        if (DownInSuit(s) >= 5) TestPoints(80, hi);
                    }
                }
            }
        }

        /// <summary>
        /// Counts held cards of ASuit strictly above AValue; with AValue 3 it looks at values 4 to
        /// 8.
        /// </summary>
        public int GotOverInSuit(int ASuit, int AValue) {
            int result = 0;
            for (int i = AValue + 1; i <= 8; i++)
                if (Got(CardI(ASuit, i))) result++;
            return result;
        }

        /// <summary>
        /// Across tricks where APlayer did not lead and followed a lead in ASuit, keeps the
        /// smallest card index APlayer played; returns 0 if there is none.
        /// </summary>
        public int LowerDrop(int ASuit, int APlayer) {
            int result = 0;
            for (int i = 1; i <= FTricks.Count; i++) {
                //got a drop
                if (GetOrderInTrick(APlayer, i) > 1) {
                    int c = GetTrickCard(1, i).Index;
                    int c2 = GetTrickCard(GetOrderInTrick(APlayer, i), i).Index;
                    if (SuitI(c) == SuitI(c2) && SuitI(c2) == ASuit)
                        if (result == 0 || (result > 0 && c2 < result)) result = c2;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the other helpers, it scans tricks 1 to Position - 1 and calls
        /// FTricks.OrderInTrick directly. It becomes true as soon as any ally-led trick opened with
        /// another suit at value 3 or lower.
        /// </summary>
        public bool DidntDropPlonk(int ASuit) {
            bool result = false;
            for (int i = 1; i <= (FTricks.Position - 1); i++)
                if (FTricks.OrderInTrick(FAlly, i) == 1) {
                    TCard c = GetTrickCard(1, i);
                    if (SuitI(c.Index) != ASuit && !(ValueI(c.Index) > 3)) result = true;
                }
            return result;
        }

        /// <summary>
        /// Returns the card from the earliest trick in which APlayer, playing second or third, laid
        /// ASuit on a lead of a different suit; returns 0 if there is none.
        /// </summary>
        public int SlippedInSuit(int ASuit, int APlayer) {
            int result = 0;
            for (int i = 1; i <= FTricks.Count; i++) {
                int order = GetOrderInTrick(APlayer, i);
                if (order == 2 || order == 3) {
                    int c = GetTrickCard(1, i).Index;
                    int c2 = GetTrickCard(order, i).Index;
                    if (SuitI(c2) == ASuit && SuitI(c) != SuitI(c2)) {
                        result = c2;
                        return result;
                    }
                }
            }
            return result;
        }

        public int StartsInPlay(int APlayer) {
            int result = 0;
            for (int i = 1; i <= FTricks.Count; i++) {
                if (GetOrderInTrick(APlayer, i) == 1) result++;
            }
            return result;
        }

        /// <summary>
        /// Counts the tricks APlayer led with a card of ASuit; StartsInPlay counts every trick
        /// APlayer led.
        /// </summary>
        public int StartsInSuit(int ASuit, int APlayer) {
            int result = 0;
            for (int i = 1; i <= FTricks.Count; i++) {
                if (GetOrderInTrick(APlayer, i) == 1)
                    if (SuitI(GetTrickCard(1, i).Index) == ASuit) result++;
            }
            return result;
        }

        /// <summary>
        /// Returns Next(FEnemy) when the enemy directly follows this player, and Next(FIndex)
        /// otherwise; AllysHint compares the result with 3.
        /// </summary>
        public int AllysPost() {
            if (Next(FIndex) == FEnemy) return Next(FEnemy);
            else return Next(FIndex);
        }

        public int AllysHint(int ASuit) {
            int result = 0;
            // Only a suit the ally led exactly once is read, so at most one trick can match and
            // the break just ends the scan early.
            if (StartsInSuit(ASuit, FAlly) == 1) {
                for (int i = FTricks.Count; i >= 1; i--) {
                    if (GetOrderInTrick(FAlly, i) == 1) {//Generell
                        TCard c = GetTrickCard(1, i);
                        if (SuitI(c.Index) == ASuit) {
                            // A lead above value 3 is returned at once. A lead of value 2 or 3
                            // counts only when AllysPost is 3 and OverNotDown finds a card above
                            // it. A lead of value 1 never counts.
                            if (ValueI(c.Index) > 3) {// got er 11/10
                                result = c.Index;
                                break;
                            }
                            if (ValueI(c.Index) > 1 && AllysPost() == 3) {//ally is Hinten
                                if (OverNotDown(c.Index) > 0) {//over not down is set
                                    result = c.Index;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public override void DefenceMove() {
            // At the first trick with Compass 1, holding a single card of the led suit while
            // GotSuit is false for the ally and GotUpperNotDown fails gives weight 500 to
            // LowerInSuit.
            if (FTricks.Count == 1 && FTricks.Compass == 1) {
                int c = GetTrickCard(1, 1).Index;
                if (GotInSuit(SuitI(c)) == 1 && !GotSuit(SuitI(c), FAlly))//got sneaked single way
                    if (!GotUpperNotDown(SuitI(c))) TestPoints(500, LowerInSuit(SuitI(c)));//got higher not set
            }
            for (int i = 1; i <= FLegalMoves.Count; i++) {
                int card = FLegalMoves.Cards[i];
                int s = SuitI(card);
                int hi = UpperInSuit(s);
                int lo = LowerLegal(s);
                // Each legal move's suit gets weight 5 on lo before any branch runs.
                TestPoints(5, lo);
                if (FTricks.Compass == 1) {//1
                    //Die Lage ist zweifelhaft:
                    if (!GotSuit(s, FEnemy))
                        continue;
                    // Reached only when GotSuit holds for the enemy. The continue above skips all
                    // remaining scoring for this move, since the Compass > 1 block cannot run when
                    // Compass is 1.
                    TestPoints(10, lo);
                    if (DownInSuit(s) > 0 && OverNotDown(lo) > 0 && !(ValueI(LastMoveInSuit(FAlly, s)) > 5)) {//enemy has none   ich setze eine unter die maximale bei der mein Partner aufhoert
                        if (StartsInSuit(s, FEnemy) == 0) TestPoints(15, lo);
                        if (GotOthersInSuit(s) >= 2) TestPoints(70, lo);
                    }
                    if (FFlek.GameFirst == FAlly) {//ally ist solo
                        if (DownInSuit(s) == 0)//musi tam byt krestiky
                            if (GotInSuit(s) >= 5) if (OverNotDown(lo) > 0) TestPoints(50, lo);
                    }
                    // The weight grows with the trick position: at Position 6 it is 60.
                    if (GotOthersInSuit(s) <= 3 && DidntDropPlonk(s)) TestPoints(FTricks.Position * 10, lo);//wollend Hinten
                    if (AllysHint(s) > 0) {
                        // OverNotDown and AllysHint return card indices, so this compares indices
                        // within the suit. The lead card of trick Position - 1 then decides
                        // between 80 and 100.
                        if (OverNotDown(lo) > 0 && OverNotDown(lo) < AllysHint(s)) {
                            if (SuitI(GetTrickCard(1, FTricks.Position - 1).Index) == s)TestPoints(80, lo);
                            else TestPoints(100, lo);
                        }
                        if (GotOthersInSuit(s) >= 2) TestPoints(80, lo);//ally Hinweis
                    }
                    //got the suit but ally is gone with higher
                    if (!GotSuit(s, FAlly) && DownInSuit(s) < 6) TestPoints(1000, lo);
                    //got almosat all black cards and ally does not, there is a duty to play high black cards
                    if (DownInSuit(s) == 0)
                        if (ValueI(lo) > 4 && GotInSuit(s) >= 3)
                            if (GotA(s)) TestPoints(50, hi);
                    // && binds tighter than ||, so this reads (GotA && GotJ) || !GotQ; weight 50
                    // therefore also goes to lo whenever GotQ is false.
                    if (DownInSuit(s) == 0)
                        if (ValueI(lo) == 4 && GotInSuit(s) >= 3)
                            if (GotA(s) && GotJ(s) || !GotQ(s)) TestPoints(50, lo);
                    // Applies only once more than five tricks are counted.
                    if (FTricks.Count > 5) {//wait couple of tricks
                        if (DownInSuit(s) >= 3 && !(ValueI(lo) > 3)) TestPoints(40, lo);
                    }
                    // Requires both a nonzero Game and the ally as GameFirst.
                    if (FFlek.Game > 0 && FFlek.GameFirst == FAlly)//ally solo
                        if (DownInSuit(s) == 0 && ValueI(lo) < 4)//can't watch crashed kreuz
                            TestPoints(40, lo);

                    //Normalzustand
                    if (FPost == 2) TestPoints(20, lo);//lower is sneak way
                    else {
                        // Reached when FPost is not 2; in that case hi gets 20 and may get more
                        // below.
                        TestPoints(20, hi);
                        if (StartsInSuit(s, FEnemy) == 0) TestPoints(22, hi);
                        if (DownInSuit(s) >= 5 && !(ValueI(lo) > 3)) TestPoints(25, lo);
                        if (StartsInPlay(FAlly) >= 3 && StartsInSuit(s, FAlly) == 0) TestPoints(70, lo);
                    }
                    // With a single card in the suit, both thresholds can fire: a card of value
                    // above 6 gets both 60 and 80.
                    if (GotInSuit(s) == 1)
                        if (GotOthersInSuit(s) > 2 || (GotOthersInSuit(s) == 2 && StartsInSuit(s, FEnemy) > 0)) {
                            if (ValueI(card) > 3) TestPoints(60, hi);
                            if (ValueI(card) > 6) TestPoints(80, hi);
                        }
                    // The trailing else binds to the nearest if, the DownInSuit test. It gives 50
                    // to hi when fewer than 5 are down and 30 to lo otherwise, and both require
                    // the first-trick-or-position test to pass.
                    if (GotInSuit(s) == 2 && ValueI(lo) < 3)
                        if (SuitI(GetTrickCard(1, 1).Index) != s || FTricks.Position > 4)//not in Vorhand
                            if (DownInSuit(s) < 5) TestPoints(50, hi);//not gone yet
                            else TestPoints(30, lo);
                    if (UpperMargin(s) >= 2 && !(ValueI(lo) < 4)) TestPoints(60, lo);//keep them starving
                    // Compares card indices; the slip and drop weights below are considered only
                    // while this holds.
                    if (LowerInSuit(s) < UpperNotDown(s)) {
                        if (!GotSuit(s, FAlly)) TestPoints(150, lo);//ally got nothing in suit, he wants to play other 
                        // The slip weights stack: a slip of value 2 with OverNotDown > 0 gets 100,
                        // 120 and 150, then another 120 and 60.
                        int slip = SlippedInSuit(s, FAlly);
                        if (slip > 0) {//ally slipped della con
                            if (OverNotDown(slip) > 0) {
                                TestPoints(100, lo);
                                if (ValueI(slip) < 5) TestPoints(120, lo);
                                if (ValueI(slip) < 3) TestPoints(150, lo);
                            }
                            if (ValueI(slip) >= 2) TestPoints(120, lo);
                            if (ValueI(slip) >= 1) TestPoints(60, lo);
                        }
                        // When OverNotDown of the drop has value 3, both 170 and 300 are given.
                        int drop = LowerDrop(s, FAlly);
                        if (drop > 0)
                            if (OverNotDown(drop) > 0) {
                                if (ValueI(OverNotDown(drop)) < 7) TestPoints(170, lo);
                                if (ValueI(OverNotDown(drop)) < 4) TestPoints(300, lo);
                            }//ally drop lower
                    }
                    if (FPost == 2) {
                        if (Got7(s) && !Got(CardI(s, 2)) && !Got(CardI(s, 3)) && Down(CardI(s, 2)) == 0 && Down(CardI(s, 3)) == 0)
                            if (SuitI(GetTrickCard(1, 1).Index) != s || FTricks.Position > 4)//not in Vorhand
                                TestPoints(60, lo);
                        if (ValueI(lo) < 3 && DownInSuit(s) == 0) {
                            // lo + 1 to lo + 3 are the next card indices. Weight 41 goes to hi
                            // when the card just above lo is not held but one of the two after it
                            // is.
                            if (GotInSuit(s) >= 3 && (Got7(s) || Got8(s))) if (!Got(lo + 1) && (Got(lo + 2) || Got(lo + 3))) TestPoints(41, hi);
                            TestPoints(40, lo);
                        }
                    }
                }
                // This block is independent of the one above. Here the order of the continues
                // matters, because weights given before a continue have already been passed.
                if (FTricks.Compass > 1) {
                    if (FLegalMoves.KeepSuit > 0) {
                        TestPoints(20, hi);
                        if (FTricks.Compass == 2)
                            if (FPost == 3)
                                if (FLegalMoves.KeepKill > 0) TestPoints(30, lo);
                    }
                    else {
                        TestPoints(10, hi);
                        if (UnderNotDown(hi) == 0 && GotInSuit(s) == 1)
                            continue;//check on illegal to be safe
                        TestPoints(15, hi);
                        // Stops after the 10 and 15 on hi when UnderNotDown(hi) is below lo and
                        // equals LowerNotDown(s).
                        if (UnderNotDown(hi) < lo && LowerNotDown(s) == UnderNotDown(hi))
                            continue;//protect hochzeit
                        TestPoints(20, lo);
                        if (!GotSuit(s, FEnemy))
                            continue;//rest is not important
                        TestPoints(30, hi);
                        // With the ally holding the suit, GotOverInSuit(s, 3) picks 60, 50 or 40
                        // for 1, 2 or 3 held cards above value 3.
                        if (GotSuit(s, FAlly)) {//ally got suit
                            if (GotInSuit(s) == 1) {
                                if (ValueI(hi) > 4) TestPoints(250, hi);
                                if (ValueI(hi) >= 3) if (DownInSuit(s) < 3) if (UnderNotDown(hi) >= 2) TestPoints(200, hi);
                            }
                            if (GotInSuit(s) == 2) {
                                TestPoints(130, hi);
                                if (LowerInSuit(s) < 3) TestPoints(160, hi);
                            }
                            if (GotOverInSuit(s, 3) == 1) TestPoints(60, hi);
                            if (GotOverInSuit(s, 3) == 2) TestPoints(50, hi);
                            if (GotOverInSuit(s, 3) == 3) TestPoints(40, hi);
                        }
                    }
                }
            }

            // Runs after every TestPoints call. From Position 8 on with Compass 1, the suit in
            // FCard is kept, but FCard is replaced by LowerLegal of that suit.
            if (FTricks.Compass == 1 && FTricks.Position >= 8) FCard = LowerLegal(SuitI(FCard));
        }
    }
}
