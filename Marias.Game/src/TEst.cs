/*
 * Scores one hand for the plain game, misère (betl) and durch by trying every split of up to two
 * talon discards across the four suits, rating each suit through TSuit and combining the suit
 * scores. Each Est method first calls Init, which rebuilds the four suits from the card list and
 * zeroes every stored score. It then works on a scratch TSuits and copies the winning suits,
 * discards and score into the fields that the properties expose. Betl and durch multiply per-suit
 * percentages, while the attacking game adds suit points and then derives seven and hundred
 * chances from the winning split. The other methods count over FSuits, reading whatever state the
 * last Init or copy left there.
 */
using System;

namespace Marias.Game
{
    /// <summary>
    /// Rates a whole hand for each contract and keeps the talon discards and per-suit states of the
    /// best choice it finds.
    /// </summary>
    class TEst
    {
        /// <summary>
        /// Indexed 1..4. After an Est method it holds copies of the winning scratch suits, so
        /// counts and held cards reflect the chosen discards.
        /// </summary>
        private TSuits FSuits;
        private TCards FCards;
        private int FMode;
        /// <summary>
        /// Slots 1 and 2 receive the card indices of the chosen discards, taken from the winning
        /// suits' own talons.
        /// </summary>
        private TTalonCards FTalon;
        /// <summary>
        /// Trump suit index 1..4, or 0 when none was given; every Trump method indexes FSuits with
        /// it.
        /// </summary>
        private int FTrumps;
        /// <summary>
        /// Card index of the lead recorded by the winning misère split, or 0 when that suit's
        /// estimate set no lead.
        /// </summary>
        private int FBetlStart;
        private int FPtsBetl;
        private int FPtsDurch;
        private int FPtsGame;
        private int FPts100;
        private int FPts7;
        private int FPtsA7;
        private int FPtsA100;

        public TSuits Suits
        {
            get { return FSuits; }
        }
        
        public TTalonCards Talon
        {
            get { return FTalon; }
        }
        
        public int BetlStart
        {
            get { return FBetlStart; }
        }
        
        /// <summary>
        /// Recomputed from the current FSuits on every read, unlike the other score properties,
        /// which return stored fields.
        /// </summary>
        public int Leaks
        {
            get { return GetLeaks(); }
        }
        
        public int PtsGame
        {
            get { return FPtsGame; }
        }
        
        public int PtsBetl
        {
            get { return FPtsBetl; }
        }
        
        public int PtsDurch
        {
            get { return FPtsDurch; }
        }
        
        public int Pts100
        {
            get { return FPts100; }
        }
        
        public int Pts7
        {
            get { return FPts7; }
        }

        public int PtsA7
        {
            get { return FPtsA7; }
        }
        
        public int PtsA100
        {
            get { return FPtsA100; }
        }
        
        /// <summary>
        /// Each suit is created once with its index and then reused by every later Init.
        /// </summary>
        public TEst()
        {
            FSuits = new TSuits();
            for (int I = 1; I <= 4; I++)
                FSuits[I] = new TSuit(I);
        }
        
        /// <summary>
        /// Same as the three-argument Init with trumps 0, so no suit is given a trumps reference.
        /// </summary>
        public void Init(TCards ACards, int AMode)
        {
            Init(ACards, AMode, 0);
        }
        
        public void Init(TCards ACards, int AMode, int ATrumps)
        {
            for (int I = 1; I <= 4; I++)
            {
                FSuits[I].Init(ACards);
                // Suits keep a trumps reference only when a trump suit is given. With 0, Leaks and
                // EstGood on these suits will fail.
                if (ATrumps != 0) FSuits[I].Trumps = FSuits[ATrumps];
            }
            FCards = ACards;
            FMode = AMode;
            // Every stored score is cleared here, so starting any Est method wipes the results of
            // an earlier one; read the properties before running the next estimate.
            FBetlStart = 0;
            FTalon = new TTalonCards();
            FTrumps = ATrumps;
            FPtsBetl = 0;
            FPtsDurch = 0;
            FPtsGame = 0;
            FPts100 = 0;
            FPts7 = 0;
            FPtsA7 = 0;
            FPtsA100 = 0;
        }

        /// <summary>
        /// Counts held 4s and 8s over all suits, so the result is at most 8.
        /// </summary>
        public int Sharps()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++) R += FSuits[I].Sharps();
            return R;
        }

        /// <summary>
        /// The break stops at the first held value, so each suit with any held card counts once.
        /// </summary>
        public int SuitCount()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                for (int J = 1; J <= 8; J++)
                    if (FSuits[I].Got(J))
                    {
                        R++;
                        break;
                    }
            return R;
        }

        /// <summary>
        /// Counts suits holding value 8, the trump suit included.
        /// </summary>
        public int Aces()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                if (FSuits[I].Got(8)) R++;
            return R;
        }
        
        /// <summary>
        /// Each held 6-7 pair adds 40 in trumps and 20 elsewhere. Example: a trump pair and one
        /// side pair give 60.
        /// </summary>
        public int Calls()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                if (FSuits[I].Call())
                {
                    if (FTrumps == I) R += 40;
                    else
                        R += 20;
                }
            return R;
        }
        
        /// <summary>
        /// A suit scores here only when neither 6 nor 7 has been seen in any state, so holding one
        /// of them also removes it.
        /// </summary>
        public int CallsNotSeen()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                if (!FSuits[I].CallBreak())
                {
                    if (I == FTrumps) R += 40;
                    else
                        R += 20;
                }
            return R;
        }

        /// <summary>
        /// Each suit contributes at most 3, so the total stays within 0..12.
        /// </summary>
        public int UpperMargin()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                R += Math.Min(FSuits[I].UpperMargin(), 3);
            return R;
        }
        
        public bool TrumpCallBreak()
        {
            return FSuits[FTrumps].CallBreak();
        }
        
        public bool TrumpCall()
        {
            return FSuits[FTrumps].Call();
        }
        
        public int TrumpCount()
        {
            return FSuits[FTrumps].Count;
        }
        
        public int TrumpStrength()
        {
            return FSuits[FTrumps].Strength();
        }
        
        /// <summary>
        /// Counts the trump 8 and trump 4, giving 0, 1 or 2.
        /// </summary>
        public int TrumpSharps()
        {
            int R = 0;
            if (FSuits[FTrumps].Got(8)) R++;
            if (FSuits[FTrumps].Got(4)) R++;
            return R;
        }
        
        public bool TrumpSeven()
        {
            return FSuits[FTrumps].Got(1);
        }
        
        public bool TrumpAce()
        {
            return FSuits[FTrumps].Got(8);
        }
        
        public int EstBetl(int ATalon)
        {
            // Tries every pair of discard suits A, B and every leading suit S. The hand score is
            // the product of the per-suit percentages; the best is kept, and the suit states are
            // copied from it.
            var N = new TSuits();
            // AT[i] is the number of discards taken from suit i for the split being tried. It is
            // raised on entry to each loop and lowered on exit, so it returns to all zeros between
            // splits.
            var AT = new ArrayOfInt(4);
            Init(FCards, FMode, FTrumps);

            for (int i = 1; i <= 4; i++)
            {
                N[i] = new TSuit(i);
                AT[i] = 0;
            }

            double Est = 0;
            int A = 1;
            
            for (; A <= 4; A++)
            {
                // With ATalon 1 only A takes a discard, so the B loop repeats the same split four
                // times. With ATalon 0, all sixteen passes rate the same undiscarded hand.
                if (ATalon > 0) AT[A] = AT[A] + 1;
                int B = 1;
                
                for (; B <= 4; B++)
                {
                    // With two discards and A equal to B, AT[A] reaches 2 and this suit gives both
                    // cards.
                    if (ATalon == 2) AT[B] = AT[B] + 1;

                    for (int S = 1; S <= 4; S++)
                    {
                        double x = 100;
                        for (int I = 1; I <= 4; I++)
                        {
                            N[I].Init(FCards);
                            N[I].EstBetl(AT[I], S == I);
                            x = x*N[I].Points/100;
                        }
                        // Each TSuit.EstBetl score starts at 1, so x is always positive and the
                        // first split tried is stored even though Est starts at 0. Example: points
                        // 99, 80, 100 and 50 give 100 × 0.99 × 0.8 × 1 × 0.5 = 39.6, stored as 40.
                        if (x > Est)
                        {
                            Est = x;
                            FTalon[1] = N[A].Talon[1];
                            FTalon[2] = N[B].Talon[1];
                            // When both discards come from one suit, they sit in that suit's talon
                            // slots 1 and 2.
                            if (A == B) FTalon[2] = N[B].Talon[2];
                            FPtsBetl = (int) Math.Round(Est);
                            FBetlStart = N[S].BetlStart;
                            // Copy shares each scratch suit's talon object, but N[I].Init creates
                            // a new talon for the next split, so the stored talons are not
                            // overwritten afterwards.
                            for (int I = 1; I <= 4; I++) FSuits[I].Copy(N[I]);
                        }
                    }
                    if (ATalon == 2) AT[B] = AT[B] - 1;
                }
                if (ATalon > 0) AT[A] = AT[A] - 1;
            }
            return FPtsBetl;
        }

        
        /// <summary>
        /// Runs the same split search as EstBetl but with no leading suit. A suit that cannot
        /// supply its discards scores 0, which makes the whole product 0.
        /// </summary>
        public int EstDurch(int ATalon)
        {
            var N = new TSuits();
            var AT = new ArrayOfInt(4);
            Init(FCards, FMode, FTrumps);

            for (int i = 1; i <= 4; i++)
            {
                N[i] = new TSuit(i);
                AT[i] = 0;
            }

            double Est = 0;
            int A = 1;

            for (; A <= 4; A++)
            {
                if (ATalon > 0) AT[A] = AT[A] + 1;
                int B = 1;
                
                for (; B <= 4; B++)
                {
                    if (ATalon == 2) AT[B] = AT[B] + 1;

                        // TSuit.EstDurch adds margin and card count to its table value, so a suit
                        // score can pass 100 and so can the product. Example: 106, 100, 100 and 50
                        // give 53.
                        double x = 100;
                        for (int I = 1; I <= 4; I++)
                        {
                            N[I].Init(FCards);
                            N[I].EstDurch(AT[I]);
                            x = x*N[I].Points/100;
                        }

                        // Uses >= so that among equal scores the last combination tried wins,
                        // unlike EstBetl, which keeps the first.
                        if (x >= Est)
                        {
                            Est = x;
                            FPtsDurch = (int)Math.Round(Est);
                            FTalon[1] = N[A].Talon[1];
                            FTalon[2] = N[B].Talon[1];
                            if (A == B) FTalon[2] = N[B].Talon[2];
                            for (int I = 1; I <= 4; I++) FSuits[I].Copy(N[I]);
                        }
                    if (ATalon == 2) AT[B] = AT[B] - 1;
                }
                
                if (ATalon > 0) AT[A] = AT[A] - 1;
            }
            return FPtsDurch;
        }

        
        /// <summary>
        /// A hundred is rated only when the game estimate reaches 80 and at least one call is held.
        /// The leaks total then sets the chance, and the trump conditions can reset it to zero.
        /// </summary>
        public void GetPts100(int Est, TSuits ASuits)
        {
            FPts100 = 0;
            if (Est < 80) return;
            if (Calls() == 0) return;
            // Leaks are summed from ASuits, the candidate split, while Calls and the trump tests
            // below read FSuits.
            int Leaks = 0;
            for (int I = 1; I <= 4; I++) Leaks += ASuits[I].Leaks();
            // Bands: under 15 gives 100, 15 to 20 gives 90, 21 to 25 gives 80, 26 to 29 gives 70,
            // and 30 or more leaves 0. Example: 22 leaks give 80.
            if (Leaks < 15) FPts100 = 100;
            else
                if (Leaks <= 20) FPts100 = 90;
            else
                    if (Leaks <= 25) FPts100 = 80;
            else
                        if (Leaks <= 29) FPts100 = 70;
            // With exactly four trumps the rating survives with both trump sharps, or with only
            // the 8 when the trump pair is also held and leaks are under 15.
            if (TrumpCount() == 4)
                if (TrumpSharps() == 0) FPts100 = 0;
                else
                    if (TrumpSharps() == 1 && (!(TrumpAce() && TrumpCall()) || !(Leaks < 15)))
                    FPts100 = 0;
            if (TrumpCount() < 4) FPts100 = 0;
            // Without the trump pair, only a hand with zero leaks keeps its rating.
            if (!TrumpCall())
                if (Leaks > 0) FPts100 = 0;
            // One or no trump sharp also cancels it above 25 leaks, which removes the 70 band.
            if (TrumpSharps() < 2)
                if (Leaks > 25) FPts100 = 0;
            if (Calls() == 0) FPts100 = 0;
        }
        
        /// <summary>
        /// Gives nothing unless ASuits holds trump value 1. Then more than five trumps give 100 and
        /// five give 70. Four give 70 when any 8 is held (Aces reads FSuits) or the trump pair is
        /// held, and fewer give 0.
        /// </summary>
        public void GetPts7(TSuits ASuits)
        {
            FPts7 = 0;
            if (ASuits[FTrumps].Got(1))
            {
                if (ASuits[FTrumps].Count > 5)
                    FPts7 = 100;
                if (ASuits[FTrumps].Count == 5)
                    FPts7 = 70;
                if (ASuits[FTrumps].Count == 4)
                {
                    if (Aces() >= 1) FPts7 = 70;
                    if (ASuits[FTrumps].Call()) FPts7 = 70;
                }
            }
        }
        
        /// <summary>
        /// For each allowed discard split it sums EstGood points over the four suits and keeps the
        /// highest total, with the seven and hundred chances of that split.
        /// </summary>
        public void EstGoodAttack(int ATalon)
        {
            TSuits N = new TSuits();
            ArrayOfInt AT = new ArrayOfInt(4);
            Init(FCards, FMode, FTrumps);
            // Starting at -100 lets the first allowed split win even when its sum is negative,
            // since a suit that cannot supply its discards scores -100.
            FPtsGame = -100;

            for (int i = 1; i <= 4; i++)
            {
                N[i] = new TSuit(i);
                // Each scratch suit points at the FSuits trump suit, so Leaks in GetPts100
                // compares against the trump index.
                N[i].Trumps = FSuits[FTrumps];
                AT[i] = 0;
            }

            for (int i = 1; i <= 4; i++)
            {
                if (ATalon > 0) AT[i] = AT[i] + 1;

                for (int j = 1; j <= 4; j++)
                {
                    // The test here is ATalon > 1, so any value above 1 adds the second discard.
                    if (ATalon > 1) AT[j] = AT[j] + 1;

                    int Pts = 0;
                    // Number of hand cards that are neither trumps nor a 4 or an 8, less the two
                    // discards. When it is negative, that many discards must come from trumps, so
                    // only those talon splits are allowed.
                    int Spare = 10 - TrumpCount() - Sharps() + TrumpSharps();
                    // Example: 6 trumps, 3 side sharps and no trump sharp give Spare = 10 − 6 − 3
                    // + 0 = 1, so only splits with no trump discard are tried.
                    bool Allowed = (Spare >= 0 && AT[FTrumps] == 0)
                        || (Spare == -1 && AT[FTrumps] == 1)
                        || (Spare == -2 && AT[FTrumps] == 2);
                    if (Allowed)
                    {
                        // Resetting trumps first means suits with a lower index than trumps are
                        // scaled by CatchSharps against the full trump suit. Suits with a higher
                        // index see the trumps left after their discards.
                        N[FTrumps].Init(FCards);

                        for (int n = 1; n <= 4; n++)
                        {
                            N[n].Init(FCards);
                            N[n].EstGood(AT[n], N[FTrumps], true);
                            Pts = Pts + N[n].Points;
                            // Each trump laid away costs 10 points on top of the suit's own score.
                            if (n == FTrumps && AT[n] > 0) Pts -= 10*AT[n];
                        }

                        // Because of >=, a later split with an equal total replaces the earlier
                        // one.
                        if (Pts >= FPtsGame)
                        {
                            FPtsGame = Pts;
                            // Both chances are computed before the copy below, so their
                            // FSuits-based tests still see the previously stored state.
                            GetPts100(Pts, N);
                            GetPts7(N);
                            FTalon[1] = N[i].Talon[1];
                            FTalon[2] = N[j].Talon[1];
                            if (i == j) FTalon[2] = N[j].Talon[2];
                            for (int n = 1; n <= 4; n++)
                                FSuits[n].Copy(N[n]);
                        }
                    }
                    if (ATalon > 1) AT[j] = AT[j] - 1;
                }
                if (ATalon > 0) AT[i] = AT[i] - 1;
            }
        }
        
        /// <summary>
        /// True when there are at least three trumps and each other suit has two or more cards.
        /// </summary>
        public bool Got3322()
        {
            bool Got3322 = true;
            if (TrumpCount() < 3) Got3322 = false;
            for (int I = 1; I <= 4; I++)
                if (I != FTrumps)
                    if (FSuits[I].Count < 2) Got3322 = false;
            return Got3322;
        }
        
        public bool GotBothTrumpSharps()
        {
            return FSuits[FTrumps].Got(4) && FSuits[FTrumps].Got(8);
        }
        
        public int SuitsWithSharps()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                if (FSuits[I].Sharps() > 0) R++;
            return R;
        }
        
        public void EstGoodDefence()
        {
            // Defender's view: nothing is discarded, and the chances of beating a seven or a
            // hundred are rated from the held trumps and the side aces.
            Init(FCards, FMode, FTrumps);
            for (int I = 1; I <= 4; I++)
            {
                FSuits[I].EstGood(0, FSuits[FTrumps], false);
                // FPtsGame was reset to 0 by Init, so this is a plain sum.
                FPtsGame += FSuits[I].Points;
            }
            
            // The hundred chance is set only here, otherwise it keeps the 0 from Init. Example:
            // trump pair, both trump sharps and 30 leaks give 80.
            if (TrumpCall() && TrumpSharps() == 2)
            {
                int L = 0;
                for (int I = 1; I <= 4; I++)
                    L += FSuits[I].Leaks();
                if (L <= 30) FPts100 = 80;
            }
            // Holding trump value 1 gives 100 at once. Otherwise later tests override earlier
            // ones, so four trumps end at 80 and five or more at 100, whatever was set before.
            if (FSuits[FTrumps].Got(1)) 
                FPts7 = 100;
            else
            {
                if (Got3322())
                {
                    if (SuitsWithSharps() >= 3 && TrumpSharps() > 0 && (Aces() > 0 || TrumpCallBreak()))
                        FPts7 = 70;
                    if (TrumpAce() && TrumpCallBreak() && Aces() > 1) FPts7 = 70;
                }
                // With three trumps, a 70 comes from four 8s, or from all four suits held with
                // three 8s and a trump sharp.
                if (TrumpCount() == 3)
                    if (Aces() == 4) FPts7 = 70;
                    else
                        if (SuitCount() == 4 && Aces() == 3 && TrumpSharps() > 0) FPts7 = 70;
                if (TrumpCount() == 3)
                    if (GotBothTrumpSharps() && SuitCount() == 4) FPts7 = 70;
                if (TrumpCount() == 4) FPts7 = 80;
                if (TrumpCount() > 4) FPts7 = 100;
            }
        }
        
        public double AverageStrength()
        {
            int Count = 0, Strength = 0;
            for (int I = 1; I <= 4; I++)
            {
                Count += FSuits[I].Count;
                Strength += FSuits[I].Strength();
            }
            
            // This divides by the number of held cards and gives NaN when the hand is empty.
            return ((1.0*Strength)/Count);
        }

        
        /// <summary>
        /// Average held value per card on the 1..8 scale, dividing by the held count as
        /// AverageStrength does. Example: a hand of only an 8 and a 1 gives 4.5.
        /// </summary>
        public double AverageValue()
        {
            int Value = 0;
            int Cnt = 0;
            for (int i = 1; i <= 4; i++)
            {
                Value += FSuits[i].Value();
                Cnt += FSuits[i].Count;
            }
            return ((1.0*Value)/Cnt);
        }
        
        /// <summary>
        /// Aces counts the trump 8 as well, so it is subtracted once here.
        /// </summary>
        public int NonTrumpAces()
        {
            if (TrumpAce()) return Aces() - 1;
            else
                return Aces();
        }
        
        /// <summary>
        /// Removes the trump suit's capped share from UpperMargin, which leaves the sum over the
        /// three side suits.
        /// </summary>
        public int NonTrumpMargin()
        {
            return UpperMargin() - Math.Min(FSuits[FTrumps].UpperMargin(), 3);
        }
        
        /// <summary>
        /// Ties go to the lower suit index. It returns 0 only if every suit holds eight or more
        /// cards.
        /// </summary>
        public int ShortestSuit()
        {
            int R = 0;
            int Len = 8;
            for (int I = 1; I <= 4; I++)
                if (FSuits[I].Count < Len)
                {
                    R = I;
                    Len = FSuits[I].Count;
                }
            return R;
        }
        
        /// <summary>
        /// Counts side suits whose only held card is the 8, unlike Aces, which counts any held 8.
        /// </summary>
        public int SuitAces()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++)
                if (I != FTrumps)
                    if (FSuits[I].IsAce()) R++;
            return R;
        }
        
        /// <summary>
        /// The strict comparison sends ties to the lower index, and 0 comes back only when no suit
        /// holds a card.
        /// </summary>
        public int LongestSuit()
        {
            int R = 0;
            int Len = 0;
            for (int I = 1; I <= 4; I++)
                if (FSuits[I].Count > Len)
                {
                    R = I;
                    Len = FSuits[I].Count;
                }
            return R;
        }
        
        /// <summary>
        /// Backs the Leaks property. Example: side suits at 15, 10 and 0 with trumps at 10 give 35.
        /// </summary>
        public int GetLeaks()
        {
            int R = 0;
            for (int I = 1; I <= 4; I++) R += FSuits[I].Leaks();
            return R;
        }
    }
}
