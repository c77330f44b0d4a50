/*
 * Extends TGoodBrain's move choice with extra weighted TestPoints calls. AttackMove replaces the
 * base logic entirely when FTricks.Compass is 1 and otherwise defers to the base. DefenceMove
 * always runs the base first and then adds a few high-weight calls. For each legal move, the suit
 * of the card picks the branch. The weights go to UpperLegal, LowerLegal, UnderX or
 * UpperLegalModified of that suit or of the trump suit.
 */
namespace Marias.Game {
    class T100Brain : TGoodBrain {
        
        public T100Brain(int AIndex) : base(AIndex) {
        }

        /// <summary>
        /// True only when UpperMargin is positive and UpperBlockTail returns a positive card that
        /// IsSharp rejects; UpperBlockTail is called twice.
        /// </summary>
        public bool IsNonSharpUpper(int ASuit) {
            return UpperMargin(ASuit) > 0 && UpperBlockTail(ASuit) > 0 && !IsSharp(UpperBlockTail(ASuit));
        }

        public override void AttackMove() {
            if (FTricks.Compass == 1) {
                for (int i = 1; i <= FLegalMoves.Count; i++) {
                    int card = FLegalMoves.Cards[i];
                    int s = SuitI(card);
                    int higher = UpperLegal(s);
                    int lower = LowerLegal(s);

                    // This test does not involve the current card, so it has the same outcome on
                    // every pass. For example, position 4 with 4 trumps held and a margin of 1
                    // gives 11 - 4 - 4 - 1 = 2, which passes.
                    if (11 - FTricks.Position - GotInSuit(FTrumps) - NonTrumpUpperMargin() <= 2) {
                        if (GotOthersInSuit(FTrumps) > 0) {
                            if (GotCascadeInSuit(FTrumps)) TestPoints(100, UpperLegalModified(FTrumps));
                            else TestPoints(100, UnderX(FTrumps));
                        }
                    }
                    if (s == FTrumps) {
                        // The else at the end belongs to this if, so weight 30 goes to lower
                        // whenever either the cascade test or the others-in-trump test fails.
                        if (GotCascadeInOthers(FTrumps) && GotOthersInSuit(FTrumps) > 0) {
                            if (GotInSuit(FTrumps) >= GotOthersInSuit(FTrumps)) {
                                if (GotUpperNotDown(FTrumps)) TestPoints(30, UpperLegalModified(s));
                                else TestPoints(30, UnderX(FTrumps));
                            }
                        }
                        else TestPoints(30, lower);
                    }
                    else {
                        // Gives weight 600 to lower when GotCascadeInOthers holds and GotSharps is
                        // 0; this is the largest weight in the method.
                        if (GotCascadeInOthers(s) && GotSharps(s) == 0) TestPoints(600, lower);
                        if (GotCascadeInOthers(FTrumps) && GotOthersInSuit(FTrumps) > 0 && !GotUpperNotDown(FTrumps))
                            if (GotInSuit(s) > GotSharps(s)) TestPoints(500, UnderX(s));
                        // This whole block applies only when GotCascadeInSuit is false; otherwise
                        // only weight 20 goes to higher.
                        if (!GotCascadeInSuit(s)) {
                            if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) TestPoints(30, lower);
                            else if (IsAbsolutelySafe(s) || DownInSuit(s) == 0) TestPoints(10, higher);
                            else TestPoints(5, lower);
                            if (GotX(s) && GotInSuit(s) > 1) {
                                if (GotStrongX(s)) TestPoints(40, UnderX(s));
                                if (SuitLength(s) >= 3) TestPoints(50, UnderX(s));
                            }
                            // When GotGotInSuit is 4 or more and nothing of the suit is down,
                            // weight 40 goes to UnderX if UpperMargin exceeds GotSharps.
                            if (GotGotInSuit(s) >= 4 && DownInSuit(s) == 0)
                                if (UpperMargin(s) - GotSharps(s) > 0) TestPoints(40, UnderX(s));
                        }
                        else TestPoints(20, higher);
                    }
                }
            }
            else base.AttackMove();
        }

        public override void DefenceMove() {
            // The base scoring runs first, so the 2000 weights below come after whatever it
            // produced.
            base.DefenceMove();
            for (int i = 1; i <= FLegalMoves.Count; i++) {
                int card = FLegalMoves.Cards[i];
                int s = SuitI(card);
                int s2 = UpperLegal(s);
                if (s != FTrumps) {
                    // For a non-trump card this applies only when Compass is above 1. Weight 2000
                    // goes to s2 if GotA and DownX hold and IsTrickWinner accepts s2.
                    if (FTricks.Compass > 1) {
                        if (GotA(s) && DownX(s)) if (IsTrickWinner(s2)) TestPoints(2000, s2);
                    }
                }
                else {
                    if (FTricks.Compass == 1) {
                        // Requires exactly one trump held, GotUpperNotDown for the suit, and
                        // GotSuit false for the ally in trumps.
                        if (GotInSuit(FTrumps) == 1 && GotUpperNotDown(s) && !GotSuit(FTrumps, FAlly)) TestPoints(2000, s2);
                    }
                }
            }
        }
    }
}
