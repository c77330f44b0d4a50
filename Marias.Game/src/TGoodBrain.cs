/*
 * Chooses a card for one Marias player by scoring candidate cards. AttackMove and DefenceMove walk
 * every legal card, take its suit, and by the seat in the trick (FTricks.Compass 1, 2 or 3) call
 * one First, Second or Third Attack or Defence routine. That routine adds, by reference, to four
 * counters: points for the lowest legal card, for the highest legal card, for the UnderX card, and
 * a suit bonus added to each of the three. Each sum then goes to TestPoints with its card, and
 * many helpers also call TestPoints directly with large fixed scores to push one card ahead. The
 * helpers read state held by TBrain (FTricks, FLegalMoves, FCards, FTrumps, FAlly, FEnemy, FIndex,
 * FMode, FFlek, FPost) and infer from past tricks which suits and cards the other two players can
 * still hold.
 */
using System;
using System.Windows;

namespace Marias.Game {
    /// <summary>
    /// Good playing AI.
    /// </summary>
    class TGoodBrain : TBrain {
        
        /// <summary>
        /// AIndex goes unchanged to TBrain; this class declares no fields of its own, so all state
        /// it reads lives in the base class.
        /// </summary>
        public TGoodBrain(int AIndex) : base(AIndex) {}
        #region Estimating functions
        /// <summary>
        /// If got upper tail in some suit returns startcasde card lower than not down
        /// </summary>
        public int UpperBlockTail(int ASuit) {
            int Result = 0;
            // Walks down by GoodOrder from the top legal card of the suit. Result is overwritten
            // at each held legal card, so it ends on the lowest card of the unbroken run. Held
            // illegal cards and played cards are stepped over, and the walk stops at the first
            // card held by someone else. Example: held at orders 6 and 5, order 4 already down,
            // order 3 held, order 2 outstanding gives the order 3 card.
            for (int I = GoodOrder(UpperLegal(ASuit)); I >= 1; I = I - 1) {
                int Crd = CardI(ASuit, GoodValue(I));
                if (Got(Crd)            && FLegalMoves.IsLegal(Crd)) Result = Crd; else
                if (Got(Crd)            && !FLegalMoves.IsLegal(Crd)) {} else
                if (Down(Crd) > 0) {} else break;
            }
            return Result; //Startcard if can block
        }
        
        /// <summary>
        /// Whether you can use UpperBlockTail
        /// </summary>
        public int UpperLegalModified(int ASuit) {
            // The trump suit always switches to UpperBlockTail when GotUpperNotDown holds. A
            // non-trump suit switches only when its top legal card is not sharp, so a sharp top
            // card stays the upper candidate. Only AttackMove uses this; DefenceMove scores the
            // plain UpperLegal card.
            int Result = UpperLegal(ASuit);
            if (ASuit == FTrumps) { 
                if (GotUpperNotDown(ASuit)) Result = UpperBlockTail(ASuit);
            } else {
                if (GotUpperNotDown(ASuit) && !IsSharp(Result)) Result = UpperBlockTail(ASuit);
            }
            return Result;
        }
        
        /// <summary>
        /// Refines the base answer for whether APlayer may still hold ASuit from the cards already
        /// played. Every assignment after the base call sets false, so it can turn true into false
        /// but never the reverse.
        /// </summary>
        public override bool GotSuit(int ASuit, int APlayer) {
            bool Result = base.GotSuit(ASuit, APlayer);
            if (ASuit == FTrumps) {
                // Every trick is checked: a player who, not leading, played a card that is neither
                // the led suit nor trump is marked as holding no trumps.
                for (int I = 1; I <= FTricks.Count; I++) {
                    int R = GetOrderInTrick(APlayer, I);
                    if (R > 1) { 
                        int First = SuitI(GetTrickCard(1, I).Index);
                        int Yours = SuitI(GetTrickCard(R, I).Index);
                        if (First != Yours && Yours != FTrumps) Result = false;
                    }
                }
            } 
            if (ASuit != FTrumps) {
                if (GotOthersInSuit(ASuit) == 1) {
                    // NextPlayer is Next(APlayer) when APlayer sits right after FIndex, otherwise
                    // Next(FIndex). Elsewhere this file treats Next(FIndex) and Next(Next(FIndex))
                    // as the two other players, so this picks the one that is not APlayer.
                    int NextPlayer; if (Next(FIndex) == APlayer) NextPlayer = Next(APlayer); else NextPlayer = Next(FIndex);
                    // With exactly one card of the suit held by others, if NextPlayer still has
                    // the call K in hand, that single card is the K and APlayer cannot have the
                    // suit.
                    if (GotCallK(ASuit, NextPlayer)) Result = false;
                    if (APlayer == FAlly) if (GotEnemyX(ASuit)) Result = false;
                }
                if (APlayer == FEnemy) {
                    // When the ally has no trumps, every outstanding trump is with the enemy. If
                    // 10 minus FTricks.Count is no more than those trumps, the enemy's remaining
                    // hand is taken to be all trumps and so void in ASuit.
                    if (!GotSuit(FTrumps, FAlly)) if (10 - FTricks.Count <= GotOthersInSuit(FTrumps)) Result = false;
                }
                if (APlayer == FAlly) {
                    // Own cards plus played cards totalling 7 leaves one card of the suit's eight
                    // values outside; if the enemy holds it as the call K, the ally has none.
                    if (GotInSuit(ASuit) + DownInSuit(ASuit) == 7)  if (GotCallK(ASuit, FEnemy)) Result = false;
                }
                // Walks back from the newest trick and reads only the latest one where APlayer
                // played ASuit as second or third; both branches break on that match. An X played
                // onto an A of the suit there is taken as proof that APlayer had nothing else in
                // it.
                for (int I = FTricks.Count; I >= 1; I--) {
                    TCard C1, C2, C3; 
                    GetTrickCards(I, out C1, out C2, out C3);
                    if (C2.Holder == APlayer && SuitI(C2.Index) == ASuit) {
                        if (IsX(C2.Index) && IsA(C1.Index)) if (SuitMatch(C2.Index, C1.Index)) Result = false;
                        break;
                    }
                    if (C3.Holder == APlayer && SuitI(C3.Index) == ASuit) {
                        if (IsX(C3.Index)) {
                            // As third player the X counts when the A was led and all three cards
                            // share a suit, or the A was led, the X followed it and the second
                            // card was not a trump. It also counts when the second player played
                            // the A and all three cards match.
                            if (IsA(C1.Index)) if (SuitMatch(C1.Index, C2.Index, C3.Index) || (SuitMatch(C1.Index, C3.Index) && !IsTrump(C2.Index))) Result = false;
                            if (IsA(C2.Index)) if (SuitMatch(C1.Index, C2.Index, C3.Index)) Result = false;
                        }
                        break;
                    }
                }     
            }    
            return Result;
        }
                
        /// <summary>
        /// Checks the value 4 card of the suit; DownX, GotOthersSharps and GotGotSharps use the
        /// same value for X.
        /// </summary>
        public bool GotX(int ASuit) {
            return Got(CardI(ASuit, 4));
        }
        
        /// <summary>
        /// Returns false at once if the base check says the enemy lacks the suit. Otherwise it
        /// needs the X to be neither played nor held here before looking further.
        /// </summary>
        public bool GotEnemyX(int ASuit) {
            bool Result = false; if (!base.GotSuit(ASuit, FEnemy)) return Result;
            if (!DownX(ASuit) && !GotX(ASuit)) {
                // If the ally has no cards of the suit, the outstanding X can only be with the
                // enemy. Otherwise the tricks are searched for plays that set Result, and it is
                // never reset to false once set.
                if (!base.GotSuit(ASuit, FAlly))  
                    Result = true; else
                    for (int I = 1; I <= FTricks.Count; I++) { 
                        TCard C1, C2, C3;
                        GetTrickCards(I, out C1, out C2, out C3);
                        if (SuitI(C1.Index) != ASuit) {
                        } else if (C1.Holder == FEnemy) {
                            // C2 is only a local here; when the ally played third, this points it
                            // at the ally's card so the next line always tests the ally's card
                            // when the enemy led.
                            if (C3.Holder == FAlly) C2 = C3;
                            if (C2.Holder == FAlly && ValueI(C2.Index) != 8) Result = true;
                        } else if (C2.Holder == FEnemy) {
                            // With the enemy second and the ally third, all in the led suit, the
                            // ally's card must outrank the enemy's by GoodOrder and not be the
                            // value 8 card.
                            if (C3.Holder == FAlly) 
                                if ((SuitI(C1.Index) == SuitI(C2.Index)) && (SuitI(C2.Index) == SuitI(C3.Index)))   
                                    if (GoodOrder(C3.Index) > GoodOrder(C2.Index) && ValueI(C3.Index) != 8) Result = true;
                        } else { }
                    }
            }
            return Result;
        }
        
        /// <summary>
        /// True when the X is neither held nor played, so one of the other two players has it;
        /// unlike GotEnemyX it does not say which one.
        /// </summary>
        public bool GotEnemiesX(int ASuit) {
            return !GotX(ASuit) && !DownX(ASuit);
        }
        
        public bool GotCallK(int ASuit, int APlayer) {
            // Value 7 is used as this suit's call K. In hand means the card is not yet played.
            return FCards[CardI(ASuit, 7)].Holder == APlayer && FCards[CardI(ASuit, 7)].State == CardState.stInHand;
        }
        
        /// <summary>
        /// Got only X and not got A in a suit.
        /// </summary>
        public bool GotOnlyX(int ASuit) {
            return GotX(ASuit) && GotInSuit(ASuit) == 1 && !GotUpperNotDown(ASuit);
        }
        /// <summary>
        /// Got X and at least Q.
        /// </summary>
        public bool GotStrongX(int ASuit) {
            // UnderX returns 0 when no card qualifies, so D > 0 guards ValueI. The suit counts
            // only if that card's value is above 5.
            int D = UnderX(ASuit);
            return D > 0 && ValueI(D) > 5;
        }
        
        /// <summary>
        /// Got sharps in a suit.
        /// </summary>
        public int GotSharps(int ASuit) { //0..2
            int Result = 0; if (GotX(ASuit)) Result++; if (GotA(ASuit)) Result++; return Result;
        }
        
        /// <summary>
        /// Have other cards in a suit eights too count.
        /// </summary>
        public bool GotNonSharps(int ASuit) {
            // Sharps are the X and the A, so holding X, A and one more card of the suit gives 3 >
            // 2 and true.
            return GotInSuit(ASuit) > GotSharps(ASuit);
        }

        /// <summary>
        /// Starts at true and stays true whenever the enemy still has the suit; only the branch for
        /// an enemy void in ASuit can turn it false.
        /// </summary>
        public bool GotAllyNonSharps(int ASuit) {
            bool Result = true;
            if (!GotSuit(ASuit, FEnemy)) {
                Result = true;
                // Because of operator precedence this reads as the X still outstanding, or else
                // the A neither held nor played. That is, at least one sharp is in other hands.
                if (!(DownX(ASuit) || GotX(ASuit)) || !DownA(ASuit) && !GotA(ASuit)) {
                    if (GotOthersInSuit(ASuit) <= 2) Result = false; //AllySharps
                    bool EnemyTookSuit = false;
                    // Scans every trick but the latest. EnemyTookSuit is set once the enemy took a
                    // trick led by someone else in this suit.
                    for (int I = 1; I <= FTricks.Count - 1; I++) {
                        TCard C1, C2, C3;
                        GetTrickCards(I, out C1, out C2, out C3);
                        // Leading ASuit myself, with the enemy trumping second and a sharp of
                        // ASuit coming third, sets false.
                        if (C1.Holder == FIndex && C2.Holder == FEnemy) if ((SuitI(C1.Index) == ASuit) && (SuitI(C2.Index) == FTrumps) && (SuitI(C3.Index) == ASuit)) if (IsSharp(C3.Index)) Result = false;
                        if (EnemyTookSuit) if (C1.Holder == FAlly && SuitI(C1.Index) != ASuit) Result = false; //Only ally last times on table
                        if (FTricks.GetTrickHolder(I) == FEnemy) if (C1.Holder != FEnemy && SuitI(C1.Index) == ASuit) EnemyTookSuit = true;
                    }
                }
                //Only eights in suit
                if (!DownA(ASuit) && !DownX(ASuit)) if (!GotA(ASuit) && !GotA(ASuit)) if (GotOthersInSuit(ASuit) <= 2) Result = false;
            }
            return Result;
        }
        
        public int GotSuits() {
            // Counts suits 1 to 4 with at least one card in hand, giving 0 to 4.
            int Result = 0; for (int I = 1; I <= 4; I++) if (GotInSuit(I) > 0) Result++; return Result;
        }

        /// <summary>
        /// Looks for a trick where the enemy followed second in ASuit under a leading card with a
        /// larger card index that is not an A. The comparison uses raw card indices, not GoodOrder.
        /// Any such trick in any position makes it true.
        /// </summary>
        public bool NotGotEnemyX(int ASuit) {
            bool Result = false; for (int I = 1; I <= FTricks.Count; I++) {
                TCard C1, C2;
                GetTrickCards(I, out C1, out C2);
                if (C2.Holder == FEnemy && SuitI(C2.Index) == ASuit)
                    if (SuitI(C1.Index) == SuitI(C2.Index))
                        if (C1.Index > C2.Index && !IsA(C1.Index)) Result = true;
            } return Result;
        }

        /// <summary>
        /// Same count as GotSharps for the value 4 and value 8 cards, but tested through GotGot
        /// instead of Got.
        /// </summary>
        public int GotGotSharps(int ASuit) {
            int Result = 0; if (GotGot(CardI(ASuit, 4))) Result++; if (GotGot(CardI(ASuit, 8))) Result++; return Result;
        }

        /// <summary>
        /// Got a suit for wich can be oiled.
        /// </summary>
        public int WeakSuit() {
            int Result = 0;
            // Scans suits 1 to 4 without breaking, so when several non-trump suits qualify the
            // highest-numbered one is returned; 0 means none.
            for (int I = 1; I <= 4; I++) if (I != FTrumps) if (GotInSuit(I) > 0 && !GotUpperNotDown(I)) Result = I;
            return Result;
        }
        
        /// <summary>
        /// Got X without upper card and K but may have Q in suit.
        /// </summary>
        public int WeakXSuit() { //0-4
            int Result = 0;
            // Like WeakSuit, the last qualifying suit number wins, and 0 means no non-trump suit
            // has an X with neither GotUpperNotDown nor a K.
            for (int I = 1; I <= 4; I++) if (I != FTrumps) if (GotX(I) && !GotUpperNotDown(I) && !GotK(I)) Result = I;              
            return Result;
        }
        
        /// <summary>
        /// Got any non trump suit.
        /// </summary>
        public int NonTrumpSuit() {
            int Result = 0;
            // Unlike WeakSuit this breaks, so the lowest-numbered held non-trump suit is returned,
            // or 0 if only trumps (or nothing) are held.
            for (int I = 1; I <= 4; I++) if (GotInSuit(I) > 0) if (I != FTrumps) { Result = I; break; }
            return Result;
        }

        /// <summary>
        /// Got second longest non trump suit.
        /// </summary>
        public int SecondSuit() {
            int Result = 0, Num = 0;
            // Returns the non-trump suit with the greatest SuitLength; the strict comparison lets
            // the lower suit number win ties. Example with trumps as suit 4 and lengths 3, 3, 2
            // for suits 1 to 3: suit 1. It stays 0 when all lengths are 0.
            for (int I = 1; I <= 4; I++) if (I != FTrumps) if (SuitLength(I) > Num) { Num = SuitLength(I); Result = I; }
            return Result;
        }

        /// <summary>
        /// Next best non trump suit length.
        /// </summary>
        public int SecondLength() {
            return SuitLength(SecondSuit());
        }

        /// <summary>
        /// Lowest not down card that could be used to win, may be problems with used AI rules.
        /// </summary>
        public int UnderX(int ASuit) {
            int Result = 0;
            // Starts at order 6, so orders 7 and 8 are never chosen, and returns the first held
            // legal card going down. Example: holding legal cards at orders 8, 5 and 2 gives the
            // order 5 card; 0 when nothing of orders 1 to 6 qualifies.
            for (int I = 6; I >= 1; I--) {
                int Num = CardI(ASuit, ValueOfOrder(I));
                if ( Got(Num) && FLegalMoves.IsLegal(Num) ) { Result = CardI(ASuit, ValueOfOrder(I)); break; }
            }    
            return Result;
        }

        /// <summary>
        /// X of a suit is down.
        /// </summary>
        public bool DownX(int ASuit) {
            // Down yields 0 for a card not yet played; other code compares its result with player
            // numbers such as FEnemy.
            return Down(CardI(ASuit, 4)) > 0;
        }

        /// <summary>
        /// A of a suit is down.
        /// </summary>
        public bool DownA(int ASuit) {
            return Down(CardI(ASuit, 8)) > 0;
        }

        /// <summary>
        /// Number of times the suit was started.
        /// </summary>
        public int StartsInSuit(int ASuit, int APlayer) {
            int Result = 0;
            // Counts tricks up to FTricks.Position in which APlayer led and the led card was in
            // ASuit.
            for (int I = 1; I <= FTricks.Position; I++) if (GetOrderInTrick(APlayer, I) == 1) if (SuitI(GetTrickCard(1, I).Index) == ASuit) Result++;
            return Result;
        }

        /// <summary>
        /// Whether player often uses a suit.
        /// </summary>
        public bool IsLongSuit(int ASuit, int APlayer) {
            bool Result = false;
            // One lead is not enough; at least two leads in the suit mark it long.
            if (StartsInSuit(ASuit, APlayer) > 1) Result = true;
            for (int I = 1; I <= FTricks.Position; I++) {
                TCard C1 = GetTrickCard(1, I);
                // A lead of Q in ASuit counts as long only while the enemy holds the call K or
                // the X of ASuit.
                if (C1.Holder == APlayer) if (SuitI(C1.Index) == ASuit) if (IsQ(C1.Index) && (GotCallK(ASuit, FEnemy) || GotEnemyX(ASuit) ) ) Result = true;
            }
            return Result;
        }

        public int Over7(int ASuit) {
            int Result = 0;
            // Mirror of UnderX: walks up from order 2 and returns the lowest held legal card above
            // order 1, or 0.
            for (int I = 2; I <= 8; I++) {
                int Num = CardI(ASuit, ValueOfOrder(I));
                if (Got(Num) && FLegalMoves.IsLegal(Num)) { Result = CardI(ASuit, ValueOfOrder(I)); break; }
            }
            return Result;
        }

        /// <summary>
        /// Only valid with cards already on the table. With two down (Compass 3), ACard must beat
        /// the current winner of the first two; with one down, it must beat the lead. When leading,
        /// the result stays false.
        /// </summary>
        public bool IsTrickWinner(int ACard) {
            bool Result = false;
            if (FTricks.Compass == 3) Result = (ACard == GetWinner(GetWinner(GetTrickCard(1).Index, GetTrickCard(2).Index), ACard));
            if (FTricks.Compass == 2) Result = (ACard == GetWinner(GetTrickCard(1).Index, ACard));
            return Result;
        }

        public bool IsAllyWinner() {
            TCard C1 = GetTrickCard(1), C2 = GetTrickCard(2);
            // Assumes the ally is one of the two players already on the table: if the ally led, it
            // checks that the first card wins, otherwise that the second does.
            if (C1.Holder == FAlly) return (GetWinner (C1.Index, C2.Index) == C1.Index); else return (GetWinner(C1.Index, C2.Index) == C2.Index);

        }

        public bool CanOil() {
            bool Result = false;
            TCard C1 = GetTrickCard(1);
            // With one card on the table, compares the led card's order with the highest card of
            // that suit still outstanding. UN is that card, and a missing one gives UNOrd 0.
            if (FTricks.Compass == 2) {
                int UN = UpperNotDown(SuitI(C1.Index));
                // UNOrd is 0 when no outstanding top card exists, so Ord < UNOrd then fails.
                int Ord = OrderOfValue(C1.Index), UNOrd;
                if (UN > 0) UNOrd = OrderOfValue(UN); else UNOrd = 0;
                if (C1.Holder == FEnemy) {
                    if (GotSuit(SuitI(C1.Index), FAlly) && Ord < UNOrd && !NotGotHigher(C1.Index, FAlly)) {
                        // UN is in the led suit, so this branch is about a trump lead: a trump
                        // lead counts only when the led card is not an X.
                        if (SuitI(UN) != FTrumps) Result = true; else Result = !IsX(C1.Index);
                    }
                    if (!GotSuit(SuitI(C1.Index), FAlly) && GotSuit(FTrumps, FAlly)) Result = true;
                } else {
                    // Leader here is not the enemy. Beating every outstanding card of the suit is
                    // enough for trumps; otherwise the enemy must still hold the suit with more
                    // than one card outside.
                    if (Ord > UNOrd) {
                        if (GotSuit(SuitI(C1.Index), FEnemy) && GotOthersInSuit(SuitI(C1.Index)) > 1) Result = true;
                        if (SuitI(C1.Index) == FTrumps) Result = true;
                    }
                    if (!GotSuit(SuitI(C1.Index), FEnemy) && !GotSuit(FTrumps, FEnemy)) Result = true;
                }
            } else {
                // With two cards down, true when the ally's card is currently winning: the second
                // card when the enemy led, the first otherwise. IsTrickWinner is called here with
                // the existing card, so it compares the first two cards only.
                TCard C2 = GetTrickCard(2);
                if (C1.Holder == FEnemy) {
                    if (IsTrickWinner(C2.Index)) Result = true;
                } else {
                    if (IsTrickWinner(C1.Index)) Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Keep a strong suit(AX).
        /// </summary>
        public bool CanKeepSharp(int ASuit) {
            // Three alternatives are OR-ed first: the ally is void and two or more cards are
            // outside, the enemy holds the call K, or at most three cards of the suit are down.
            // The lines after that can only force false.
            bool Result = !GotSuit(ASuit, FAlly) && !(GotOthersInSuit(ASuit) < 2);
                Result = Result || GotCallK(ASuit, FEnemy);
                Result = Result || !(DownInSuit(ASuit) > 3);
            // Enemy void in the suit but holding trumps, holding the K, holding the Q once the
            // value 6 card is down, or G7 with FFlek.Seven at 0 each rule keeping out.
            if (!GotSuit(ASuit, FEnemy) && GotSuit(FTrumps, FEnemy)) Result = false;
            if (GotK(ASuit) || (GotQ(ASuit) && Down(CardI(ASuit, 6)) > 0)) Result = false;
            if (FMode.G7 && FFlek.Seven == 0) Result = false;
            return Result;
        }

        public bool CanKeepQuiet7() {
            bool Result = true;  
            // The trump checks below only run when FTricks.Count is 8; otherwise only the
            // alone-player check can change the default true.
            if (FTricks.Count == 8) {
                if (GotOthersInSuit(FTrumps) > 1) Result = false; else
                if (GotOthersInSuit(FTrumps) == 1) if (GotInSuit(FTrumps) == 1) {
                    if (GotSuit(FTrumps, Next(FIndex)) && GotSuit(NonTrumpSuit(), Next(FIndex)) ) Result = false;
                    if (GotSuit(FTrumps, Next(Next(FIndex))) && GotSuit(NonTrumpSuit(), Next(Next(FIndex))) ) Result = false;
                }
                if (GotInSuit(FTrumps) == 2 && !(GotOthersInSuit(FTrumps) < 2)) Result = false;
            }
            // With FAlly 0 no partner exists. If either other player lacks trumps and the others
            // hold more trumps than this hand, keeping fails.
            if (FAlly == 0) {
                if (!GotSuit(FTrumps, Next(FIndex)) || !GotSuit(FTrumps, Next(Next(FIndex)))) if (GotOthersInSuit(FTrumps) > GotInSuit(FTrumps)) Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Oil a good suit to be declared runaway or non compulsory.
        /// </summary>
        /// <param name="ASuit">Suit that must be oiled.</param>
        public void Oil(int ASuit) {
            // Upper is taken before any early return and is the card every TestPoints call in this
            // method scores. Nothing happens unless CanOil says the trick state allows it.
            int Upper = UpperLegal(ASuit);
            if (GotSharps(ASuit) == 0) return; //No sharps at all
            if (CanOil()) { 
                // Scaled by played cards: with 3 cards of the suit down this scores 2030, above
                // the 1900, 1800, 1700 and 1600 bids below.
                if (!GotSuit(ASuit, FEnemy)) TestPoints(2000 + DownInSuit(ASuit) * 10, Upper); //Had all cards, don't give chance to intervene
                if (GotGotSharps(ASuit) == 2) TestPoints(1900, Upper); //Give as upper card 
                if (GotGotSharps(ASuit) == 1) {
                    if (GotX(ASuit)) {
                        // Returning here also skips the A branch, even if the A is held as well.
                        if (GotCallK(ASuit, FEnemy)) return; //Opponent has a call so cant be runaway
                        TestPoints(1600, Upper); //Oil unconditionally.
                        if (!IsLongSuit(ASuit, FEnemy) || IsLongSuit(ASuit, FAlly)) TestPoints(1700, Upper); //Try to oil without condition to the enemy.
                        if (GotInSuit(ASuit) == 1) TestPoints(1800, Upper); //If X runaway
                    }
                    if (GotA(ASuit)) {
                        if (FMode.G100 || (FMode.G7 && FFlek.Seven == 0)) {
                            if (!GotEnemyX(SuitI(Upper))) TestPoints(1600, Upper); //Call A in some cases.
                            if (!IsLongSuit(ASuit, FEnemy)) TestPoints(1600, Upper); //Call if not a long suit for enemy
                            if (DownInSuit(ASuit) == 0) TestPoints(500, Upper); //Meekness helps in G100 sometimes
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Evaluates moving in trumps in quiet 7.
        /// </summary>
        public void EstimateQuietSeven() {
            // Runs only when holding the Got7 card of trumps outside G7 mode. The 1000000 scores
            // are far above most points in this file, so they effectively pick the card.
            if (Got7(FTrumps) && !FMode.G7) {
                if (FTricks.Compass == 1) { //First utorius
                    if (!CanKeepQuiet7() && FTricks.Count == 8) {//Enemies will likely take
                        // When leading after FTricks.Count 8 and CanKeepQuiet7 fails, the lowest
                        // trump is forced.
                        TestPoints(1000000, LowerInSuit(FTrumps)); //Move in lowest trumps if 7 and upper enemies
                    } else {}
                } else {
                    if (GotInSuit(FTrumps) >= 2) {
                        // With nobody else holding trumps, the lowest trump above order 1 (Over7)
                        // is forced.
                        if (GotOthersInSuit(FTrumps) == 0) TestPoints(1000000, Over7(FTrumps)); else 
                        if (!FMode.A7) { 
                            if (FTricks.Count < 9) { if (GotInSuit(FTrumps) - GotOthersInSuit(FTrumps) >= 2) {
                                if (GotOthersInSuit(FTrumps) > 0) TestPoints(1000000, Over7(FTrumps)); else if (GotSuits() == 1) TestPoints(1000000, Over7(FTrumps));
                                }
                            }
                            if (FTricks.Count == 9) { //5th illegal move last time
                                    if (GotOthersInSuit(FTrumps) == 0) TestPoints(1000000, Over7(FTrumps));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Evaluates playing highest cards in cascade.
        /// </summary>
        public void EstimateCascade(int ASuit) {
            // Only acts when GotCascadeInOthers reports a cascade for trumps. It is called once
            // per legal card from FirstAttack and FirstDefence, so the same TestPoints calls may
            // repeat in one move.
            if (GotCascadeInOthers(FTrumps)) {
                if (GotCascadeInSuit(FTrumps)) {
                    // Others still holding trumps: 100000 goes on the top trump. With no outside
                    // trumps, the top card of ASuit gets 99000 for a side suit or 98000 for
                    // trumps.
                    if (GotOthersInSuit(FTrumps) > 0) TestPoints(100000, UpperLegal(FTrumps)); else { //7 upper if no inquire
                        if (ASuit != FTrumps) TestPoints(99000, UpperLegal(ASuit));
                        if (ASuit == FTrumps) TestPoints(98000, UpperLegal(ASuit));
                    }
                } else //Probably forcing
                    if (GotUpperNotDown(FTrumps) && GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) TestPoints(2222, UpperLegal(FTrumps));
            }
        }
        /// <summary>
        /// If opponent keeps trumps on that suit is relatively safe to go in.
        /// </summary>
        public bool IsSafe(int ASuit) {
            bool Result = true;
            // A next player who is void in the suit but holds trumps makes it unsafe in any seat.
            // The three checks below apply only when leading.
            if (!GotSuit(ASuit, Next(FIndex)) && GotSuit(FTrumps, Next(FIndex))) Result = false;
            if (FTricks.Compass == 1) {
                if (!GotSuit(ASuit, Next(Next(FIndex))) && GotSuit(FTrumps, Next(Next(FIndex)))) Result = false;       
                if (GotOthersInSuit(ASuit) <= 1 && (GotSuit(FTrumps, Next(FIndex)) || GotSuit(FTrumps, Next(Next(FIndex))))) Result = false;
                if (GotOthersInSuit(ASuit) <= 1 && DownInSuit(ASuit) == 0) Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Can oil unsafe attack even pushed-in client can keep the suit.
        /// </summary>
        public bool IsAbsolutelySafe(int ASuit) {
            bool Result = true;
            // With no trumps outside it is always true. Otherwise the suit must still be held by
            // others and at least one of the other two players must have neither the suit nor
            // trumps.
            if (GotOthersInSuit(FTrumps) > 0) {
                Result = false;
                if (GotOthersInSuit(ASuit) > 0) {                       
                    if (!GotSuit(ASuit, Next(FIndex)) && !GotSuit(FTrumps, Next(FIndex))) Result = true;
                    if (!GotSuit(ASuit, Next(Next(FIndex))) && !GotSuit(FTrumps, Next(Next(FIndex)))) Result = true;
                }
            } 
            return Result;
        }

        /// <summary>
        /// Got a weak X and enemies trumps, may have some other X.
        /// </summary>
        public bool CanKeepTrumpX() {
            // Four or more trumps, or exactly one, return true before any other check.
            if (GotInSuit(FTrumps) >= 4 || GotInSuit(FTrumps) == 1) return true;
            bool Result = true;
            if (GotX(FTrumps) && !GotUpperNotDown(FTrumps)) {
                if (GotInSuit(FTrumps) == 2) Result = false;
                if (GotInSuit(FTrumps) == 3) {
                    if (FMode.G7) Result = false; //Do not move in
                    if (GotSuits() == 1) if (GotOthersInSuit(FTrumps) >= 2) if (UpperMargin(FTrumps, UpperLegal(FTrumps)) == 1) Result = false;
                }
                // Reads the first card on the table, so this needs Compass 2 or 3, as in
                // SecondAttack and ThirdAttack. A next player missing the led suit, or at most one
                // card of it outside, restores true.
                if (GotSuit(FTrumps, Next(FIndex))) { //Before it played someone else
                    if (!GotSuit(SuitI(GetTrickCard(1).Index),Next(FIndex))) Result = true; 
                    if (!(GotOthersInSuit(SuitI(GetTrickCard(1).Index)) > 1)) Result = true; //Moves with one Q left
                }
            }
            return Result;
        }
        /// <summary>
        /// Estimates attack at the beginning of utorius.
        /// </summary>
        public void FirstAttack(int Suit, int Upper, int Lower, ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // EstimateCascade runs first and may place its fixed scores before any counter is
            // touched. The mode blocks (A7, G7) and the trump and side-suit branches then all add
            // to the same counters.
            EstimateCascade(Suit);
            if (FMode.A7) {
                if (Suit != FTrumps) {
                    if (SuitLength(Suit) >= 4) SuitPts += 20;
                    if (GotUpperNotDown(Suit)) UpperPts += 100;
                    if (!GotSuit(Suit, FMode.A7Buyer)) UpperPts += 1000; //Try to open a new suit.
                }
            }
            if (FMode.G7) {
                // One trump, no trumps outside and a cascade in this side suit gives UpperPts
                // 1000000, which swamps every bonus added later.
                if (GotInSuit(FTrumps) == 1)                            if (GotOthersInSuit(FTrumps) == 0) if (Suit != FTrumps) if (GotCascadeInSuit(Suit)) UpperPts += 1000000;
                if (Suit != FTrumps) {
                    if (FFlek.Seven > 0) {
                        if (!GotSuit(Suit, FFlek.SevenFirst)) SuitPts += 1000; //Want to move in with smaller suit if ally started non trumps
                        // The else binds to the UpperMargin test: with the upper card and a margin
                        // above 1 add 100, else with length 3 or more add 50.
                        if (GotUpperNotDown(Suit)) if (UpperMargin(Suit) > 1) UpperPts += 100; else if (SuitLength(Suit) >= 3) UpperPts += 50; //More inclined to attack
                    }
                } else {
                    if (FTricks.Count == 7) if ((UpperMargin(Suit) >= 1))   UpperPts += 2000; //Smaller chance to move in 7 trumps 8th move
                    if (FTricks.Count == 6) if ((UpperMargin(Suit) >= 2))   UpperPts += 2000; //Smaller chance to move in 7 trumps 7th move
                }
            }
            if (Suit == FTrumps) {
                EstimateQuietSeven();
                // Six nested conditions must all hold to place 4444 on the top trump: not G7, a
                // cascade in others' trumps, both other players holding trumps, margin of 2 or
                // more, 3 or more trumps, and margin plus one at least the outside trumps.
                if (!FMode.G7) if (GotCascadeInOthers(FTrumps)) if (GotSuit(FTrumps, Next(FIndex)) && GotSuit(FTrumps, Next(Next(FIndex)))) if (UpperMargin(FTrumps) >= 2) if (GotInSuit(FTrumps) >= 3) if (UpperMargin(FTrumps) + 1 >= GotOthersInSuit(FTrumps)) TestPoints(4444, UpperLegal(FTrumps)); //Move cascade in trumps
                if (GotOthersInSuit(FTrumps) > 0) {
                    if (UpperMargin() - GotOthersInSuit(FTrumps) >= 3) {
                        if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) UpperPts += 1300; 
                        if (UpperMargin(FTrumps) + 1 >= GotOthersInSuit(FTrumps)) UnderXPts += 1000;
                    }
                }
                if (!GotUpperNotDown(FTrumps)) if (UnderX(FTrumps) > 0) UnderXPts += 5;
                if (!FMode.G7) if (GotSuits() == 2) if (GotOthersInSuit(NonTrumpSuit()) == 0) if (GotInSuit(FTrumps) - GotOthersInSuit(FTrumps) >= 2) 
                        if (GotUpperNotDown(FTrumps)) UpperPts += 1500; else UnderXPts += 1500; //Try to drain
                if (FTricks.Position == 1) { //If not will change something
                   if (!GotUpperNotDown(FTrumps) && GotSharps(FTrumps) == 0 && GotCall(FTrumps)) 
                        if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) if (FFlek.Seven == 0) UnderXPts += 500; //Unconditional move in eights 
                }
                if (GotSuits() == 1) { 
                    if (GotX(Suit) && !GotUpperNotDown(Suit)) if (GotInSuit(Suit) >= 2) UnderXPts += 1000000;
                    if (FTricks.Count == 8) {
                        if (!GotCascadeInSuit(Suit)) LowerPts += 1000000;
                        if (GotOthersInSuit(Suit) == 1 && Got7(FTrumps)) if (!IsX(Upper)) UpperPts += 2000000;
                    }
                }
                if (GotA(FTrumps) && GotEnemiesX(FTrumps)) 
                    if (GotOthersInSuit(FTrumps) == 1) if (FTricks.Position != 9 || GotCascadeInOthers(FTrumps)) UpperPts += 200; 
                if (Got7(FTrumps)) {
                    if (FTricks.Count == 7) if (GotOthersInSuit(FTrumps) == 1 && GotUpperNotDown(FTrumps)) UpperPts += 1000;
                    if (FTricks.Count == 6) if (GotOthersInSuit(FTrumps) <= 2 && UpperMargin(FTrumps) == 2) UpperPts += 1000;
                }
            }
            if (Suit != FTrumps) {
                // Side suits collect SuitPts step by step. Example: length 4, one card down, no
                // sharps, not a cascade gives 10+10+15+10+15+20 = 80 before the play-order checks.
                SuitPts += 10;
                if (FTricks.Count == 0) {
                    if (GotX(Suit) && !GotUpperNotDown(Suit)) if (SuitLength(Suit) == 2 && GotK(Suit)) UnderXPts += 50;
                }
                if (FTricks.Position == 9) {
                    if (GotSuits() == 1 && GotOthersInSuit(FTrumps) == 0) if (!GotSuit(Suit, Next(FIndex)) || !GotSuit(Suit, Next(Next(FIndex)))) LowerPts += 17700; //Move in small suit
                } 
                if (SuitLength(Suit) >= 3) {
                    SuitPts += 10;
                    if (DownInSuit(Suit) > 0) SuitPts += 15; //Good suit
                    if (GotSharps(Suit) == 0) { SuitPts += 10; UpperPts += 10; } //Would like to move in suit were not strong sharps
                    if (!GotCascadeInSuit(Suit) && GotSharps(Suit) == 0) {
                        if (GotUpperNotDown(Suit)) UpperPts += 20; else LowerPts += 20;
                    }
                }
                if (SuitLength(Suit) >= 4) {
                    SuitPts += 20;
                    if (GotX(Suit) && !GotUpperNotDown(Suit)) {
                        if (GotCall(Suit)) SuitPts += 200;   //Really good reserve
                        if (GotK(Suit) || GotQ(Suit)) SuitPts += 50; //Reserve
                    }
                }   
                if (!GotSuit(Suit, Next(FIndex)) || !GotSuit(Suit, Next(Next(FIndex))))  SuitPts += 20; //Much better than the other two.
                if (!GotOnlyX(Suit) || GotUpperNotDown(Suit)) SuitPts += 5; //Liked less than any other
                if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) SuitPts += 15;
                if (!GotCascadeInSuit(Suit))    SuitPts += 15; //Prefer non sequence suits.
                if (GotUpperNotDown(Suit)) {
                UpperPts += 5; //More preferred when got upper tail
                    if (GotSuits() == 1) if (GotOthersInSuit(FTrumps) > 0) if (GotUpperNotDown(Suit)) UpperPts += 100;
                    if (GotSharps(Suit) > 0) {
                        if (GotOthersInSuit(FTrumps) > 0 && FFlek.Seven <= 0) {
                            if (GotGotCall(Suit) && GotGotSharps(Suit) > 0 && GotGotInSuit(FTrumps) >= 5) {
                                if ((SuitLength(Suit) >= 5 || SuitLength(FTrumps) >= 4 && DownInSuit(Suit) > 0) && UnderX(Suit) > 0) UnderXPts += 300;
                            }
                            if (!GotNonSharps(Suit)) {
                                UpperPts -= 10;
                                if (FFlek.Seven == 0) {
                                    if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) if (FFlek.Seven == 0) MoveInTrumps(1000);
                                    if (GotSuits() == 2) {
                                        if (GotOthersInSuit(FTrumps) == 1 && GotInSuit(FTrumps) >= 2) MoveInTrumps(1000);
                                        if (GotOthersInSuit(FTrumps) == 2 && GotInSuit(FTrumps) >= 4) MoveInTrumps(1000);
                                    }
                                }
                            }
                        }
                        if (IsSafe(Suit)) {
                            SuitPts += 10;
                            // This if guards only the next if. It passes unless the mode is G7
                            // without G100, and G7 passes again when FFlek.Game is above 1.
                            if (!(FMode.G7 && !FMode.G100) || (FMode.G7 && FFlek.Game > 1))
                            if (!IsAbsolutelySafe(Suit)) {
                                if (GotGotInSuit(Suit) >= 5 && DownInSuit(Suit) == 0)   if (GotGotInSuit(FTrumps) >= 4 && UpperMargin(Suit) - GotSharps(Suit) > 0)  UnderXPts += 20;
                                if (GotGotInSuit(Suit) >= 4 && DownInSuit(Suit) > 2){ if (GotGotInSuit(FTrumps) >= 5) { if (UnderX(Suit) > 0) UnderXPts += 20; else LowerPts += 10; } }
                                if (!GotNonSharps(Suit) && GotUpperNotDown(FTrumps))  if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) TestPoints(300, UpperInSuit(FTrumps));
                                // The else binds to the innermost if, so with more than 5 trumps
                                // and cards of the suit down, 200 goes on the top trump when the
                                // margin covers outside trumps, else on UnderX of trumps.
                                if (SuitLength(FTrumps) > 5) if (DownInSuit(Suit) != 0) if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) TestPoints(200, UpperInSuit(FTrumps)); else TestPoints(200, UnderX(FTrumps)); //Draining
                                if (SuitLength(FTrumps) >= 4) if (GotGotSharps(FTrumps) == 2) { 
                                    if (((SuitLength(FTrumps) >= 5) && (NonTrumpSharpMargin() >= 3)) || ((SuitLength(FTrumps) >= 4) && (NonTrumpSharpMargin() >= 4))) 
                                        if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) TestPoints(200, UpperInSuit(FTrumps)); else TestPoints(200, UnderX(FTrumps)); //Invitation to move in trumps X weak tail in trumps
                                }                                                                                    
                            }
                        } else {
                            if (GotNonSharps(Suit)) {
                                UnderXPts += 20;
                                if (SuitLength(Suit) >= 3) UnderXPts += 10;
                                if (UnderX(Suit) > 0) if (UpperNotHeld(Suit) < UnderX(Suit)) UnderXPts += 20;
                            }
                        }
                    }
                    // Each of the two other players who has neither this suit nor trumps adds 500,
                    // so both give 1000.
                    if (GotOthersInSuit(Suit) > 0) {
                        if (!GotSuit(Suit, Next(FIndex)) && !GotSuit(FTrumps, Next(FIndex))) UpperPts += 500; //Highly uncertain, but must go in anyway
                        if (!GotSuit(Suit, Next(Next(FIndex))) && !GotSuit(FTrumps, Next(Next(FIndex)))) UpperPts += 500; //Highly uncertain, but must go in anyway
                    }
                } else {
                    if (GotX(Suit)) { 
                        if (SuitLength(Suit) > 2) { 
                            if (GotInSuit(Suit) > 1) UnderXPts += 5;
                            // The else belongs to the DownInSuit test: 30 when other cards back
                            // the X, else 10.
                            if (DownInSuit(Suit) > 0) if (GotNonSharps(Suit)) UnderXPts += 30; else UnderXPts += 10;
                        }
                    }
                }                
            }            
        }
        /// <summary>
        /// Estimates attack at the second move of utorius.
        /// </summary>
        public void SecondAttack(int Suit, int Upper, int Lower, ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // On a trump lead the lower card is favoured by 30, and the upper card gains 50 when
            // CanKeepTrumpX says the X cannot be held.
            if (Suit == FTrumps) {
                LowerPts += 30;
                if (!CanKeepTrumpX()) UpperPts += 50;
                EstimateQuietSeven();
            } else { //Estimate suit X
                // Following the led suit. Inside, the Suit != FTrumps test is always true because
                // trumps were handled above.
                if (Suit == SuitI(GetTrickCard(1).Index)) { //Second on table
                    if (Suit != FTrumps) { //Non trumps
                        LowerPts += 30; 
                        if (GotUpperNotDown(Suit)) { //Only forcing possibility
                            if (Suit != FTrumps) { //Only non trumps
                                if (GetWinner(GetTrickCard(1).Index, Upper) == Upper) { //Most likely a winner
                                    // The else binds to IsSafe: 60 if safe, otherwise 50 only when
                                    // the player after FBuyer has the suit.
                                    if (IsSafe(Suit)) UpperPts += 60; else if (GotSuit(Suit, Next(FBuyer))) UpperPts += 50; //Invitation to fourth player if safe
                                } 
                                if (GotA(Suit) && !GotX(Suit) && !DownX(Suit)) if (GotOthersInSuit(FTrumps) == 0) if (DownInSuit(Suit) <= 3 && UpperMargin(Suit) == 1) LowerPts += 80; //Better to call single eight
                            }
                        } else {
                            if (!GotSuit(Suit, Next(FIndex)) && !GotSuit(FTrumps, Next(FIndex))) { //Next has invitation
                                if (GotSharps(Suit) >= GotOthersInSuit(Suit)) UpperPts += 100; 
                            } else {
                                if (GotX(Suit) && !GotUpperNotDown(Suit)) if (UnderX(Suit) > 0) UnderXPts += 40; //Force, but not winner
                            }
                        }
                    } else { //Trumps
                        LowerPts += 30;
                        if (!CanKeepTrumpX()) UpperPts += 50;
                        EstimateQuietSeven();
                    }
                } else { //Third in trick
                        // Reached when this suit is not the led suit, so these are discards; the
                        // lower card gains 30 plus 10, 8 and 5 for no outside cards, no sharps and
                        // no top card.
                        LowerPts += 30;
                        if (GotOthersInSuit(Suit) == 0) LowerPts += 10;
                        if (GotSharps(Suit) == 0)  LowerPts += 8;
                        if (!GotUpperNotDown(Suit))  LowerPts += 5;
                    }
            }
        }
        /// <summary>
        /// Estimates attack at the third move of utorius.
        /// </summary>
        public void ThirdAttack(int Suit, int Upper, int Lower, ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Third in the trick: a trump X without a top card is pushed up with 2 trumps, or with
            // 3 in G7.
            if (Suit == FTrumps) {
                // The else binds to GotInSuit == 2, so the G7 test applies only when that count is
                // not 2.
                if (GotX(Suit) && !GotUpperNotDown(Suit)) if (GotInSuit(FTrumps) == 2) UpperPts += 100; else if (GotInSuit(FTrumps) == 3 && FMode.G7) UpperPts += 100; //Will take surely
                EstimateQuietSeven();
            } else 
                if (Suit == SuitI(GetTrickCard(1).Index)) {
                    LowerPts += 30;
                    if (GotSharps(Suit) > 0 && IsTrickWinner(Upper)) {
                        UpperPts += 60;
                        if (GotA(Suit) && !GotX(Suit) && !DownX(Suit)) {
                            if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) LowerPts += 80; 
                            if (GotOthersInSuit(FTrumps) == 0) LowerPts += 80;
                            if (GotOthersInSuit(FTrumps) == 1) if (GotUpperNotDown(FTrumps)) LowerPts += 80;
                        }
                    }
                    if (FTricks.Count == 8) if (GotOthersInSuit(FTrumps) == 0) if (GotUpperNotDown(Suit)) LowerPts += 100; //Not bought X may be played under A
                    if (GotX(Suit) && !GotUpperNotDown(Suit)) UpperPts += 1000; //No choice as long as he manages to protect it.
                } else {
                    // Non-led side suits get 30 here and 30 again below, 60 before the small
                    // adjustments; the trump test inside never passes because trumps were handled
                    // first.
                    LowerPts += 30;
                    if (Suit == FTrumps) {
                        if (!CanKeepTrumpX()) UpperPts += 50;
                        EstimateQuietSeven();
                    } else {
                        LowerPts += 30;
                        if (GotOthersInSuit(Suit) == 0) LowerPts += 10;
                        if (GotSharps(Suit) == 0) LowerPts += 8;
                        if (!GotUpperNotDown(Suit)) LowerPts += 5;
                    }
                }
        }

        public override void AttackMove() {
            // FPoints starts far below any score this file produces before any candidate is
            // scored.
            FPoints = -100000000;
            // Before the loop a fixed 1500 may go on the top trump or the top of SecondSuit. This
            // needs no WeakSuit, at least 5 trumps with both sharps, and a SecondSuit of length 4
            // or more whose value 8 card passes GotGot; it only applies when leading.
            if (WeakSuit() == 0) 
                if (SuitLength(FTrumps) >= 5 && GotGotSharps(FTrumps) == 2) 
                    if (SecondLength() >= 4 && GotGot(CardI(SecondSuit(), 8))) {
                        if (FTricks.Compass == 1) {
                            if (GotOthersInSuit(FTrumps) > 0) TestPoints(1500, UpperInSuit(FTrumps)); else
                                if (GotCascadeInOthers(SecondSuit())) if (GotInSuit(SecondSuit()) > 0) TestPoints(1500, UpperInSuit(SecondSuit()));
                        }
                    }
            // Scores are per suit, so a suit with several legal cards is evaluated once per card
            // and its direct TestPoints calls repeat.
            for (int I = 1; I <= FLegalMoves.Count; I++) {
                int C = FLegalMoves.Cards[I], Su = SuitI(C);
                int Upper = UpperLegal(Su), Lower = LowerLegal(Su);
                // Untouched, Lower (10) outranks Upper (9) and UnderX (8), so with no adjustments
                // the lowest legal card wins; SupPts adds equally to all three.
                int LowPts = 10,  UpPts = 9, UndPts = 8, SupPts = 0;
                switch(FTricks.Compass) {
                    case 1: FirstAttack(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                    case 2: SecondAttack(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                    case 3: ThirdAttack(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                }
                // The upper candidate is UpperLegalModified, which can be a lower card of a held
                // run; UnderX may be 0 when the suit has no card of orders 1 to 6.
                TestPoints((UpPts + SupPts), UpperLegalModified(Su));
                TestPoints((LowPts + SupPts), Lower);
                TestPoints((UndPts + SupPts), UnderX(Su));
            }
        }
        
        public bool GotOtherNonTrumpSuit() {
            // True with three or more suits, or two suits when GotSuit(FTrumps) is false, meaning
            // at least two side suits.
            return GotSuits() >= 3 || (GotSuits() == 2 && !GotSuit(FTrumps));
        }

        public void DropRubbish(int ASuit, int Upper, int Lower, ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Scoring for discarding from ASuit. Example: enemy void, no sharps, single non-sharp
            // card gives 50 + 250 + 250 = 550, then +5 if it outnumbers outside cards or -7 with a
            // top card.
            if (!IsSharp(Lower)) SuitPts += 50;
            if (GotX(ASuit) && !GotA(ASuit) && !DownA(ASuit)) { //Last test
                if (GotInSuit(ASuit) == 2) SuitPts -= 20;
                if (GotInSuit(ASuit) == 3) SuitPts -= 10;
            }
            if (GotA(ASuit) && GotEnemyX(ASuit)) SuitPts -= 10;
            if (GotUpperNotDown(ASuit)) SuitPts -= 7;
            if (GotInSuit(ASuit) > GotOthersInSuit(ASuit)) SuitPts += 5;
            if (!GotSuit(ASuit,FEnemy)) {
                if (GotSharps(ASuit) == 0) { 
                    SuitPts += 250; 
                    if (GotInSuit(ASuit) == 1) SuitPts += 250; 
                }
            } else {
                if (GotInSuit(ASuit) == 1 && GotUpperNotDown(ASuit)) SuitPts -= 100; //Have single X or A drop it
                // Upper and UpperNotDown are card indices, so Upper + 1 matching means the two
                // held cards are adjacent in index.
                if (GotInSuit(ASuit) == 2 && Upper + 1 == UpperNotDown(ASuit)) SuitPts -= 50; //Cascades
                if (GotInSuit(ASuit) == 3 && Upper + 2 >= UpperNotDown(ASuit)) SuitPts -= 20; //Only eventually - watch a6q !!!!!!
                if (GotSharps(ASuit) == 0) {
                    // Two separate ifs share the line: a lone card adds 270, two cards add 260.
                    if (GotInSuit(ASuit) == 1) SuitPts += 270; if (GotInSuit(ASuit) == 2) SuitPts += 260; //May become winner
                }
                // In G100 the cascade shapes above lose another 100, and 1000 more when the ally
                // lacks the suit.
                if (FMode.G100) { 
                    if ((GotInSuit(ASuit) == 1 && GotUpperNotDown(ASuit)) || (GotInSuit(ASuit) == 2 && Upper + 1 == UpperNotDown(ASuit)) || 
                        (GotInSuit(ASuit) == 3 && Upper + 2 >= UpperNotDown(ASuit))) {
                        SuitPts -= 100; //Unconditional drop
                        if (!GotSuit(ASuit, FAlly)) SuitPts -= 1000; //Point 7A
                    }
                }
            }
        }
        
        public void DropKeepNone(int ASuit, int Upper, int Lower, ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Holding the A while GotEnemyX says the enemy has the X: lead low if other cards
            // exist, otherwise discourage the suit.
            if (GotA(ASuit) && GotEnemyX(ASuit)) {
                if (GotInSuit(ASuit) > 1) LowerPts += 100; else SuitPts -= 100;
            } else { //Dont lead A without enemy X in G7 or G100.
                // The A without the X and nothing played, outside G100 and outside active G7:
                // adjust, then return, skipping Oil and DropRubbish.
                if (GotA(ASuit) && !GotX(ASuit) && DownInSuit(ASuit) == 0) { if (!FMode.G100 && (!FMode.G7 || FFlek.Seven != 0)) { if (GotInSuit(ASuit) > 1) LowerPts += 50; else SuitPts -= 50; return; }}
                if (GotSharps(ASuit) == 1 && GotCallK(ASuit, FEnemy)) {
                    if (GotInSuit(ASuit) > 1) LowerPts += 100; else SuitPts -= 10;
                } else { //Puts my code to the maximum.
                    // The fallback runs Oil, which may place fixed scores, and then the
                    // DropRubbish suit scoring on the same counters.
                    Oil(ASuit);
                    DropRubbish(ASuit, Upper, Lower, ref LowerPts, ref UpperPts, ref UnderXPts, ref SuitPts);
                }
            }
        }
        /// <summary>
        /// Defence of the first player.
        /// </summary>
        public void FirstDefence(int Suit, int Upper, int Lower,ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Leading as defender; EstimateCascade runs first, then mode bonuses, then side-suit
            // and trump branches that all add to the counters.
            EstimateCascade(Suit);
            if (FMode.A7) {
                if (FMode.A7Buyer == FAlly) {
                    if (StartsInSuit(Suit, FAlly) > 0) if (!(DownInSuit(Suit) > 6)) SuitPts += 1000; //Help
                    if (!GotSuit(Suit, FEnemy) && GotSuit(Suit, FAlly)) SuitPts += 10000; //Great Help
                }
            }
            if (FMode.G7) {
                if (Suit != FTrumps) { //Not trumps
                    if (FFlek.Seven > 0) {
                        SuitPts += 10000;
                        if (DownInSuit(Suit) == 0) if (!GotOnlyX(Suit)) SuitPts += 100; //Maximum one A(was drop A and K)
                        if (FFlek.SevenFirst == FAlly) { //If someone will try to move in support
                            if (!GotSuit(Suit, FAlly)) SuitPts -= 10000;
                            if (StartsInSuit(Suit, FEnemy) > 0) SuitPts -= 60; //Avoid Vanish if got X at least.
                            if (DownInSuit(Suit) == 3) if (StartsInSuit(Suit, FEnemy) == 1 && DownA(Suit)) SuitPts += 20; //Only if A changes other suit - they should go in (2K)
                            if (!GotSuit(Suit, FEnemy) && GotSuit(Suit, FAlly)) SuitPts += 1000; //Ally got suit
                            if (StartsInSuit(Suit, FAlly) > 0 && GotSuit(Suit, FAlly)) SuitPts += 1100; //Ally was inducing
                            if (GotSuit(FAlly) && LastStart(FAlly) == Suit) SuitPts += 5000; //Ally was inducing in the last move
                            if (DownInSuit(Suit) == 0 && SuitLength(Suit) <= 4) if (GotUpperNotDown(Suit) || !GotOnlyX(Suit)) SuitPts += 30; //Safe
                            if (GotUpperNotDown(Suit) && DownInSuit(Suit) == 0) UpperPts += 40; //Cascade
                        } else {
                            if (!GotSuit(Suit, FEnemy)) SuitPts += 2000; //Your suit which opp doesn't have
                            if (GotUpperNotDown(Suit)) UpperPts += 100; //even better if not trump.0
                            if (SuitLength(Suit) >= 3) SuitPts += 100; //would if second dodges
                        }
                    }
                } else { //Trumps
                    if (FFlek.Seven > 0) {
                        if (FTricks.Count == 7) {
                            if (UpperMargin(Suit) >= 1) if (GotInSuit(Suit) >= 2) UpperPts += 1000; //will have to move in, maybe different treatment if trump Second
                        }
                        if (FTricks.Count == 6) {
                            if (UpperMargin(Suit) >= 2) UpperPts += 1000; //will have to move in, maybe different treatment if trump Second
                        }
                    }
                    // 100000000 matches the size of the FPoints floor and dwarfs every other score
                    // here, so a lone trump A is forced.
                    if (FTricks.Position == 9) if (GotSuits() == 1) if (Suit == FTrumps) if (GotA(Suit)) UpperPts += 100000000; //Drop A
                }    
            }
            if (Suit != FTrumps) { 
                SuitPts += 10;
                if (GotOnlyX(Suit) && !GotUpperNotDown(Suit)) SuitPts -= 20; //Don't spoil X!!!!!
                if (GotInSuit(Suit) == 1 && DownInSuit(Suit) == 0) SuitPts -= 20;
                if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy) && !GotSuit(FTrumps, FAlly)) if (DownA(Suit) && DownX(Suit)) SuitPts += 50; //Unconditional, if never something good will found in others.
                if (FTricks.Position == 9) {
                    if (GotInSuit(FTrumps) == 1 && GotUpperNotDown(FTrumps)) UpperPts += 100; //Big biltgames chance
                    if (GotInSuit(FTrumps) == 1 && GotOthersInSuit(FTrumps) == 1 && !GotUpperNotDown(FTrumps))
                        if (GotSuit(FTrumps, FEnemy) && !GotSuit(Suit, FEnemy)) {
                            if (IsSharp(Lower)) SuitPts += 10000; else SuitPts += 100000;
                        } //Preffered more
                }
                // Only with one suit held: the A with the enemy X gets 10 when the ally lacks
                // trumps and outside trumps equal 10 minus FTricks.Position.
                if (GotSuits() == 1) if (GotA(Suit) && GotEnemyX(Suit)) 
                    if (!GotSuit(FTrumps, FAlly) && GotOthersInSuit(FTrumps) == (10 - FTricks.Position)) UpperPts += 10; //Last A under trumps prefered
                if (GotSuits() == 2 && GotInSuit(FTrumps) > 0 && GotSuit(FTrumps, FEnemy)) {
                    // The else binds to the inner test: lone top trump gives UpperPts, otherwise
                    // 1000 goes to the lowest trump.
                    if (GotA(Suit) && GotEnemyX(Suit)) if (GotInSuit(FTrumps) == 1 && GotUpperNotDown(FTrumps)) UpperPts += 100; else TestPoints(1000, LowerInSuit(FTrumps));
                    if (FTricks.Position < 9) if (GotUpperNotDown(Suit) && IsSharp(Upper)) if (GotInSuit(FTrumps) == 1 && !GotUpperNotDown(FTrumps)) 
                            if (!GotX(FTrumps)) TestPoints(1000, LowerInSuit(FTrumps)); //Drop trump under A
                }
                if (FMode.G100) {  //Problems in G100 sometimes, don't lose unconditionally to the enemy
                    if (GotGotInSuit(Suit) >= 3 && !GotSuit(Suit, FAlly) && GotSuit(Suit, FEnemy)) if (GotA(Suit) || GotK(Suit) || GotQ(Suit) || GotX(Suit)) SuitPts -= 100;
                }
                if (!GotSuit(Suit, FEnemy)) {
                    SuitPts += 10;
                    LowerPts += 10;
                    if (!GotSuit(FTrumps, FEnemy)) UpperPts += 15;
                }
                // With more than one suit held, this sets its small adjustments and returns, so
                // none of the later side-suit or trump logic runs for this card.
                if (GotA(Suit) && GotEnemyX(Suit)) { //Last resort
                    if (GotSuits() > 1) {
                        SuitPts -= 20;
                        UpperPts += 5;
                        return;
                    }
                    if (GotCallK(Suit, FEnemy)) LowerPts += 200; else UpperPts += 200;
                }
                if (GotUpperNotDown(Suit) && !FMode.G100) {
                    if (GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) {
                        if (IsSharp(Upper)) {
                            // NotGotSuitsExcept at 0 means no suit other than this one is known to
                            // be missing from the enemy.
                            if (NotGotSuitsExcept(Suit, FEnemy) == 0) {
                                if (((GotSharps(Suit) == 2) && (SuitLength(Suit) >= 5)) || (SuitLength(Suit) >= 4 && IsX(Upper) && Down(CardI(Suit, 8)) == FEnemy)) {
                                    SuitPts -= 20;
                                    if (!GotCallK(Suit, FEnemy)) LowerPts += 10; else UpperPts += 10;
                                } else { SuitPts -= 15; UpperPts += 5; }
                            } else {  UpperPts += 20; }
                        }
                    }
                }
                if (IsLongSuit(Suit, FEnemy)) if (GotOtherNonTrumpSuit()) SuitPts -= 10; //Drop suit wich has useless upper tail first, or micro suit, maybe should drop K's in any case in suits with much lowers.
                if (StartsInSuit(Suit, FEnemy) > 0) if (GotOtherNonTrumpSuit()) SuitPts -= 5; //STAY CAREFUL THE SAME CARD CAN GET MANY POINTS HERE!
                if (FPost == 2) {
                        if (SuitLength(Suit) >= 3) { 
                            if (GotX(Suit) && !GotUpperNotDown(Suit)) SuitPts += 10;
                            if  ((DownInSuit(Suit) == 0 && GotSharps(Suit) == 0))    SuitPts += 30; 
                        }
                }
                if (FPost == 3) {
                    if (!GotX(Suit) && !GotA(Suit) && !DownX(Suit) && !DownA(Suit)) { //Q K left
                        UnderXPts += 5;
                        if (GotK(Suit) || GotCall(Suit)) UnderXPts += 80; //Great K
                        if (GotQ(Suit)) UnderXPts += 70;
                    } 
                    if (GotEnemyX(Suit) && !DownA(Suit) && !GotA(Suit)) { //E.g. K9 and 8 remained - I tested it gives very little points.
                        if (GotK(Suit)) UnderXPts += 100; //I kept Q9 and opponent Q8 earlier.
                        if (ValueI(Upper) >= 5 && DownInSuit(Suit) >= 3) UnderXPts += 90; //9 on top, there are low 7s, 6s drains
                    }
                    if (FFlek.Seven == 0) if (!DownX(Suit) || !DownA(Suit)) if (!GotSuit(Suit, FAlly) && GotSuit(FTrumps, FAlly)) { //"Mashinia"
                        if ((GotK(Suit) || GotQ(Suit)) && GotSharps(Suit) == 0) UnderXPts += 100;
                        if (GotOthersInSuit(Suit) == 1 && GotEnemyX(Suit)) UnderXPts += 100; 
                    } 
                    if (GotX(Suit) && !GotUpperNotDown(Suit)) { //E.g. qkx with enemy 9Q
                        if (GotInSuit(Suit) > 2) UnderXPts += 35;
                        if (!GotSuit(Suit, FEnemy) && !GotSuit(FTrumps, FEnemy)) UpperPts += 30; 
                    }
                }
                // These blocks depend on who led first in the game: this player (FFlek.GameFirst
                // equal to FIndex) or the ally.
                if (FFlek.GameFirst == FIndex) {
                    if (GotUpperNotDown(Suit) && (GotSuit(Suit, FEnemy) || (!GotSuit(Suit, FEnemy) && !GotSuit(FTrumps, FEnemy)))) {
                        UpperPts += 5;
                    }
                    if (DownInSuit(Suit) == 0 && NotGotSuitsExcept(Suit, FEnemy) == 0) { //g7
                        if (GotA(Suit) && !GotX(Suit)) 
                            if (FPost == 2) SuitPts -= 10;
                    }
                    if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) {
                        if (GotOthersSharps(Suit) == 0 || GotAllyNonSharps(Suit)) SuitPts += 100; //Can't do it at this moment
                    }
                    if (GotNonSharps(Suit) || GotInSuit(FTrumps) > 2) {
                        if (SuitLength(Suit) >= 3) SuitPts += 5;
                        if (SuitLength(Suit) >= 4) SuitPts += 5;
                    }           
                    if (GotUpperNotDown(Suit) && GotSharps(Suit) > 0 && !GotNonSharps(Suit)) if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) if (FFlek.Seven <= 0) { //A2Q2
                        if (UpperMargin(FTrumps) >= GotOthersInSuit(FTrumps)) TestPoints(200, UpperInSuit(FTrumps)); 
                        if (UpperMargin(FTrumps) > 0 && (GotInSuit(FTrumps) + 1 >= GotOthersInSuit(FTrumps))) TestPoints(100, UpperInSuit(FTrumps)); //Queen
                    }
                    if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) { //Segon - test
                        if (GotNonSharps(Suit) && GotAllyNonSharps(Suit)) SuitPts += 100; else if (GotOthersInSuit(FTrumps) - GotInSuit(FTrumps) <= 1) SuitPts -= 30; //Don't do it unless only eights and has twos
                    }
                }
                // Same structure for when the ally led the game: penalties for leading a lone A,
                // bonuses for suits the ally keeps.
                if (FFlek.GameFirst == FAlly) {
                    if (GotA(Suit) && GotEnemyX(Suit)) SuitPts -= 10;
                    if (DownInSuit(Suit) == 0 && NotGotSuitsExcept(Suit, FEnemy) == 0) { //g7
                        if (GotA(Suit) && !GotX(Suit)) { SuitPts -= 10; if (FPost == 2) SuitPts -= 10; } //Duplicated
                        if (GotA(Suit) && GotX(Suit) && SuitLength(Suit) >= 4) LowerPts += 10;
                    }
                    if (FPost == 2) {
                        if (DownInSuit(Suit) == 0 && GotA(Suit) && !GotX(Suit)) SuitPts -= 20; //Don't give invitation
                    }
                    if (SuitLength(Suit) >= 2 && !GotUpperNotDown(Suit) && GotCallK(Suit, FAlly)) SuitPts += 200;
                    if (!GotSuit(Suit, FEnemy) && GotSuit(Suit, FAlly)) if (GotNonSharps(Suit)) SuitPts += 50; //Don't take chance when got eights like X9 but take when A7
                    // The else binds to GotNonSharps: 50 with other cards, otherwise 50 only with
                    // at least 2 trumps.
                    if (IsLongSuit(Suit, FAlly))  if (GotNonSharps(Suit)) SuitPts += 50; else if (GotInSuit(FTrumps) >= 2) SuitPts += 50; //Unconditionally
                    if (SuitLength(Suit) >= 3 && GotX(Suit) && GotUpperNotDown(Suit)) if (GotSuit(Suit, FEnemy) && Down(CardI(Suit, 8)) == FEnemy) LowerPts += 10; //Maybe give K9?
                    if (FFlek.Seven == 0) if (!GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy) && GotInSuit(FTrumps) > 0) {
                        // && binds tighter than ||, so the tail reads as the A neither held nor
                        // played, or the X neither held nor played.
                        if (GotSuit(Suit, FAlly) && !GotAllyNonSharps(Suit) && (!(GotA(Suit) || DownA(Suit)) || (!GotX(Suit) && !DownX(Suit) ))) SuitPts -= 50; //Ally will drop this time
                        else if (GotSharps(Suit) > 0 && !GotNonSharps(Suit)) { //Only sharps in suit
                            if (!(GotUpperNotDown(FTrumps) && GotInSuit(FTrumps) <= 2) || !(UpperMargin(FTrumps) < GotOthersInSuit(FTrumps))) //Don't drain
                                if (!(GotX(FTrumps) && GotInSuit(FTrumps) < 3) || GotOthersInSuit(FTrumps) == 1) { //Don't move in X9 when have X also
                                    if (GotUpperNotDown(FTrumps)) TestPoints(500, UpperInSuit(FTrumps)); else TestPoints(500, LowerInSuit(FTrumps)); //Move in trumps
                                }
                        }
                    }
                    if (IsLongSuit(Suit, FEnemy)) SuitPts -= 20;
                }
            }
            // Trump leads: small penalties for a single top card or lone X, and large forcing
            // bonuses when the trump count clearly exceeds the outside trumps.
            if (Suit == FTrumps) {  //Has X or A usually remained and others have them
                EstimateQuietSeven();
                if (GotInSuit(FTrumps) == 1 && GotUpperNotDown(FTrumps)) SuitPts -= 10; 
                if (GotInSuit(FTrumps) == 1 && GotX(FTrumps) && !DownX(Suit)) SuitPts -= 20; //Hide X
                if (GotInSuit(Suit) >= 3) SuitPts -= 10;
                if (FTricks.Position == 9 && GotInSuit(FTrumps) == 1) if (!GotUpperNotDown(FTrumps) && GotUpperNotDown(NonTrumpSuit()))
                        if (GotOthersInSuit(FTrumps) == 1) UpperPts += 1000; //Force if they can not follow.
                if (!GotUpperNotDown(FTrumps) && GotX(FTrumps)) if (UnderX(FTrumps) > 0) UnderXPts += 5;
                if (GotA(Suit) && !GotX(Suit)) if (GotOthersInSuit(Suit) == 1 && !GotSuit(Suit, FAlly)) UpperPts += 10000; //Wait for drain
                if (GotSuits() == 1) { 
                    if (FTricks.Count == 8) {
                        if (GotOthersInSuit(Suit) == 1 && Got7(FTrumps)) if (!IsX(Upper)) UpperPts += 1000000;
                    }
                }
                if (GotOthersInSuit(FTrumps) > 0 && !FMode.A7 && !FMode.G7) {
                    if (!GotSuit(FTrumps, FAlly)) if (GotInSuit(FTrumps) == 1 && GotOthersInSuit(FTrumps) > 1 && !GotOnlyX(FTrumps)) if (FTricks.Position < 8) { UpperPts += 100; }
                    if (GotInSuit(FTrumps) - GotOthersInSuit(FTrumps) >= 3) LowerPts += 1000;
                    if (GotInSuit(FTrumps) - GotOthersInSuit(FTrumps) >= 2) if (UpperMargin(Suit) >= 1) LowerPts += 1000;
                    if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) if (UpperMargin(Suit) >= 2) UpperPts += 1000; //Should strenthen
                    // With more trumps than others and the margin plus 2 covering outside trumps,
                    // MoveInTrumps fires on a trump cascade, or with two suits when the enemy
                    // lacks the side suit.
                    if (GotInSuit(FTrumps) > GotOthersInSuit(FTrumps)) if (UpperMargin(FTrumps) + 2 >= GotOthersInSuit(FTrumps)) {
                        if (GotCascadeInOthers(FTrumps)) {
                            if (GotUpperNotDown(FTrumps)) MoveInTrumps(1000);
                        } else if (GotSuits() == 2 && !GotSuit(NonTrumpSuit(), FEnemy)) MoveInTrumps(1000);
                    }
                }
                // The second form of the condition wants at least 4 trumps with at most 2 outside;
                // 10000 goes to the upper card or UnderX.
                if (GotCascadeInOthers(FTrumps) && !GotCascadeInSuit(FTrumps)) { //Not  7
                    if ((GotInSuit(FTrumps) >= 2 && GotOthersInSuit(FTrumps) == 1) || ( (GotInSuit(FTrumps) >= 4 && GotOthersInSuit(FTrumps) <= 2)) ) 
                        { if (GotUpperNotDown(FTrumps)) UpperPts += 10000; else UnderXPts += 10000; } //Play, no trumps in cascade at least.
                    }
            }
        }
        /// <summary>
        /// Defence of the second player.
        /// </summary>
        public void SecondDefence(int Suit, int Upper, int Lower,ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Only FPost 2 and 3 are handled; any other FPost leaves the counters at their
            // starting values.
            if (FPost == 2) {
                if (Suit == SuitI(GetTrickCard(1).Index)) {
                    if (Suit != FTrumps) {
                        if (GotX(Suit) && !GotUpperNotDown(Suit)) 
                            if (GotSuit(Suit, FAlly) || GotOthersInSuit(Suit) < 3) 
                                if (IsTrickWinner(Upper)) UpperPts += 100;
                        if (GotGotSharps(Suit) == 2) {
                            if (!GotCallK(Suit, FEnemy)) UpperPts += 100; else if (GotSharps(Suit) == 2) UpperPts += 100; 
                        }
                        if (GotSharps(Suit) > 0 && !GotSuit(Suit, FEnemy)) UpperPts += 1000;
                    }    
                    else {
                        if (GotX(FTrumps) && !GotUpperNotDown(FTrumps)) if (GotInSuit(FTrumps) <= 3) if (IsTrickWinner(Upper)) UpperPts += 100; 
                        EstimateQuietSeven();
                    } 
                } else {
                    if (Suit == FTrumps) {
                        if (GotX(FTrumps) && !GotUpperNotDown(FTrumps)) if (GotInSuit(FTrumps) <= 3) if (IsTrickWinner(Upper)) UpperPts += 100; 
                        EstimateQuietSeven();
                    } else
                        DropKeepNone(Suit, Upper, Lower, ref LowerPts, ref UpperPts, ref UnderXPts, ref SuitPts);
                                       

                }
            }
            if (FPost == 3) {
                if (Suit == FTrumps) {
                    if (GotX(FTrumps) && !GotUpperNotDown(FTrumps)) { //X9Q although should keep QXO
                        if (GotSuit(SuitI(GetTrickCard(1).Index), FEnemy)) { //Supposed to drain
                            if ((GotInSuit(FTrumps) <= 3) && !(DownInSuit(SuitI(GetTrickCard(1).Index)) > 3)) UpperPts += 100; //Strengthen, add UA value kills supposing winner
                        } else {
                            if (GotInSuit(FTrumps) > 1) UnderXPts += 100; //Move in
                        }
                    }
                    if (!GotSuit(SuitI(GetTrickCard(1).Index), FEnemy)) {
                        if (GotUpperNotDown(FTrumps) && IsSharp(GetTrickCard(1).Index)) UpperPts += 10; //Strengthen
                    }
                    EstimateQuietSeven();
                } else {
                    if (Suit == SuitI(GetTrickCard(1).Index)) {
                        if (FMode.G7 && FFlek.Seven > 0) if (GotUpperNotDown(Suit)) { //Let drop something
                            if (!IsSharp(Upper)) UpperPts += 10; else if (UpperMargin(Suit) > 1) if (UnderX(Suit) > 0) UnderXPts += 5;
                        }
                        if (IsSharp(Upper)) {
                            if (GotSuit(Suit, FEnemy) && GotSuit(FTrumps, FEnemy)) { //To keep K's and Q's but afraid
                                if (GotX(Suit) && !GotUpperNotDown(Suit)) LowerPts += 10;
                                else if (NotGotSuitsExcept(Suit, FEnemy) == 0 && FFlek.GameFirst != FIndex) {
                                    if (((GotGotSharps(Suit) == 2) && (SuitLength(Suit) >= 4)) || (SuitLength(Suit) >= 4 && IsX(Upper) && Down(CardI(Suit, 8)) == FEnemy) || (SuitLength(Suit) >= 4 && IsX(Upper) && Down(CardI(Suit, 8)) > 0 && DownInSuit(Suit) == 1)) { if (!GotCallK(Suit, FEnemy)) LowerPts += 10; else UpperPts += 10;
                                    } else { if (GotUpperNotDown(Suit)) UpperPts += 10;   }
                                    
                                } else UpperPts += 10;
                            }  else if (!GotSuit(FTrumps, FEnemy)) UpperPts += 5;
                            if (!GotSuit(Suit, FEnemy) && !GotSuit(FTrumps, FEnemy) || GotCallK(Suit, FEnemy) && GotOthersInSuit(Suit) <= 2) UpperPts += 10;
                        }                       
                    } else 
                        DropKeepNone(Suit, Upper, Lower, ref LowerPts, ref UpperPts, ref UnderXPts, ref SuitPts);
                }
            }
        }
        /// <summary>
        /// Defence of the third player.
        /// </summary>
        public void ThirdDefence(int Suit, int Upper, int Lower,ref int LowerPts, ref int UpperPts, ref int UnderXPts, ref int SuitPts) {
            // Cards of the suit kept by FLegalMoves.KeepSuit are scored as following; every other
            // suit goes to DropKeepNone as a discard.
            if (Suit == FLegalMoves.KeepSuit) {
                if (Suit != FTrumps) {
                    if (IsTrickWinner(Upper) || IsAllyWinner()) {                    
                        if (GotSharps(Suit) > 0 && !GotSuit(Suit, FEnemy)) UpperPts += 1000;  //Cascade on hand
                        if (GotGotSharps(Suit) == 2 && GotSharps(Suit) > 0) UpperPts += 1000; //Can come again
                        if (GotGotSharps(Suit) == 1 && GotX(Suit)) {
                            // CanKeepSharp decides whether the X is given up: if it cannot be
                            // kept, play up; if it can, play up only with the K or a two-card suit
                            // whose A is still out.
                            if (!CanKeepSharp(Suit))  UpperPts += 1000; else { //Pass X to give ally trumps as exposed card
                                if (GotK(Suit)) UpperPts += 1000;
                                if (!DownA(Suit) && GotInSuit(Suit) == 2) UpperPts += 1000;
                            }
                        }
                        if (GotGotSharps(Suit) == 1 && GotA(Suit)) if (!GotEnemyX(Suit)) if (!CanKeepSharp(Suit) || NotGotEnemyX(Suit)) UpperPts += 1000; //Unconditional return
                    }
                    if (FPost == 2) {
                        if (!GotSuit(Suit, FEnemy) && GotNonSharps(Suit)) UnderXPts += 80; //Start weak suit, had been weakened poorly and it didn't spoil game
                    }
                    if (FPost == 3) {
                        if (IsX(GetTrickCard(1).Index) && GotA(Suit)) UpperPts += 1000; //No point to keep if tested
                    }
                } 
                if (Suit == FTrumps) {
                    if (GotX(FTrumps) && !GotUpperNotDown(FTrumps)) if (GotInSuit(FTrumps) == 2)   UpperPts += 120; //Must be played now, QX second time..
                    EstimateQuietSeven();
                }
            } else
                DropKeepNone(Suit, Upper, Lower, ref LowerPts, ref UpperPts, ref UnderXPts, ref SuitPts);
        }

        public override void DefenceMove() {
            // Same reset as AttackMove: the floor must be in place before the first TestPoints
            // call in the loop.
            FPoints = -100000000;
            for (int I = 1; I <= FLegalMoves.Count; I++) {
                int C = FLegalMoves.Cards[I], Su = SuitI(C);
                int Upper = UpperLegal(Su), Lower = LowerLegal(Su);
                // Baselines 5, 2 and 1 keep the lowest legal card preferred when no routine
                // adjusts the counters.
                int LowPts = 5, UpPts = 2, UndPts = 1, SupPts = 0;
                switch(FTricks.Compass) {
                    case 1: FirstDefence(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                    case 2: SecondDefence(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                    case 3: ThirdDefence(Su, Upper, Lower, ref LowPts, ref UpPts, ref UndPts, ref SupPts); break;
                }
                // Defence scores the plain UpperLegal card, not UpperLegalModified.
                TestPoints(UpPts + SupPts, Upper);
                TestPoints(LowPts + SupPts, Lower);
                TestPoints(UndPts + SupPts, UnderX(Su));
            }
        }
        #endregion
        #region Common functions
        public bool IsTrump(int card) {
            return SuitI(card) == FTrumps;
        }
        
        public bool GotCall(int ASuit) {
            // Requires both the Q and the K of the suit in hand.
            return GotQ(ASuit) && GotK(ASuit);
        }
        
        public int NonTrumpSharps() {
            int Result = 0;
            for (int I = 1; I <= 4; I++) if (I != FTrumps) Result += GotSharps(I);
            return Result;
        }

        public int UpperNotHeld(int ASuit) {
            int Result = 0; 
            // Loops values 1 to 8 without breaking, so the highest value neither played nor held
            // is returned; 0 if every card is seen.
            for (int I = 1; I <= 8; I++) if (Down(CardI(ASuit, I)) == 0 && !Got(CardI(ASuit, I))) Result = CardI(ASuit, I);
            return Result;
        }
        
        public int LastStart(int APlayer) {
            int Result = 0;
            // Walks back from the trick before FTricks.Position and stops at the first one APlayer
            // led, returning that suit or 0.
            for (int I = FTricks.Position - 1; I>=1 ; I--) {
                TCard C1 = GetTrickCard(1, I);
                if (C1.Holder == APlayer) { Result = SuitI(C1.Index); break;}
            }
            return Result;
        }

        public bool GotGotCall(int ASuit) {
            return GotGot(CardI(ASuit, 6)) && GotGot(CardI(ASuit, 7));
        }
        
        /// <summary>
        /// Move in trumps sometimes even g7.
        /// </summary>
        public void MoveInTrumps(int points) {
            // Top trump when GotUpperNotDown holds; otherwise UnderX with two or more trumps or a
            // single non-X trump; otherwise the lowest trump.
            if (GotUpperNotDown(FTrumps)) TestPoints(points, UpperInSuit(FTrumps)); else
            if (GotInSuit(FTrumps) >= 2 || (GotInSuit(FTrumps) == 1 && !GotX(FTrumps))) TestPoints(points, UnderX(FTrumps)); else TestPoints(points, LowerInSuit(FTrumps));
        }
        
        public int HadInSuit(int ASuit, int APlayer) {
            int Result = 0; 
            // Counts earlier tricks (before FTricks.Position) in which APlayer's card, found by
            // FTricks.OrderInTrick, was in ASuit.
            for (int I = 1; I <= FTricks.Position - 1; I++) if (SuitI(GetTrickCard(FTricks.OrderInTrick(APlayer, I), I).Index) == ASuit) Result ++;
            return Result;
        }
        
        public int NotGotSuitsExcept(int ASuit, int APlayer) {
            int Result = 0; 
            // Only counts when APlayer still has trumps; each other suit APlayer lacks adds one,
            // and may be taken back below.
            if (GotSuit(FTrumps, APlayer)) {
                for (int I = 1; I <= 4; I++) if (ASuit != I) if (!GotSuit(I, APlayer)) {
                    Result++; //Could have given the suit
                    // If APlayer is Holder of any card of that suit, the void is kept only when
                    // the enemy played exactly one card of it and that card was the A it played.
                    for (int J = 1; J <= 8; J++) if (FCards[CardI(I, J)].Holder == APlayer) if (HadInSuit(I, FEnemy) != 1 || Down(CardI(I, 8)) != FEnemy) {
                        Result--; break; //Had, so not sure.
                    }
                }
            }
            return Result;
        }    

        public int GotOthersSharps(int ASuit) {
            int Result = 0;
            // Each sharp neither played nor held here adds one, giving 0 to 2.
            if (!DownA(ASuit) && !GotA(ASuit)) Result++;
            if (!DownX(ASuit) && !GotX(ASuit)) Result++;
            return Result;
        }
        /// <summary>
        /// Don't have card to limit tail.
        /// </summary>
        public bool NotGotHigher(int ACard, int APlayer) {
            // Min starts at order 8. Every earlier trick where APlayer followed under a higher led
            // card of ACard's suit sets Min to the led order minus one, so the latest such trick
            // decides. Example: ACard at order 5 after APlayer played under a led order 6 gives
            // Min 5 and true.
            int Min = 8;
            for (int I = 1; I <= FTricks.Count - 1; I++) if (FTricks.OrderInTrick(APlayer, I) > 1) {
                int F = GetTrickCard(1, I).Index;
                int S = GetTrickCard(FTricks.OrderInTrick(APlayer, I), I).Index;
                if (SuitI(F) == SuitI(S) && SuitI(F) == SuitI(ACard)) if (GoodOrder(F) > GoodOrder(S)) Min = GoodOrder(F) - 1;
            }
            return Min <= GoodOrder(ACard);
        }
        /// <summary>
        /// Number of held sharps heading the non trump suits.
        /// </summary>
        public int NonTrumpSharpMargin() {
            int Result = 0;
            for (int I = 1; I <= 4; I++) {
                if (!GotSuit(I) || I == FTrumps) continue;
                // From the top outstanding card down, held cards count and played cards are
                // skipped; the walk stops at a card someone else holds. A suit whose top
                // outstanding card is not sharp adds nothing.
                for (int J = OrderOfValue(UpperNotDown(I)); J >= 1; J--) {
                    if (!IsSharp(UpperNotDown(I))) break;
                    if (Got(CardI(I, ValueOfOrder(J)))) {
                        Result += 1;
                    } else if (Down(CardI(I, ValueOfOrder(J))) == 0) break;
                }
            }
            return Result;
        }
        /// <summary>
        /// Same walk as NonTrumpSharpMargin without the sharp test, so every held run from the top
        /// of a side suit counts.
        /// </summary>
        public int NonTrumpUpperMargin() {
            int Result = 0;
            for (int I = 1; I <= 4; I++) {
                if (!GotSuit(I) || I == FTrumps) continue;
                for (int J = OrderOfValue(UpperNotDown(I)); J >= 1; J--) {
                    if (Got(CardI(I, ValueOfOrder(J)))) {
                        Result += 1;
                    } else if (Down(CardI(I, ValueOfOrder(J))) == 0) break;
                }
            }
            return Result;
        }
        #endregion
    }
}
