/*
 * Estimates how one suit of a hand does for good, betl and durch play. Init reads the 32-card deck
 * into eight value slots coded 0 when the card's Holder is 0, 1 when it is in hand, 2 when it has
 * another holder or has been dropped, and 3 when EstBetl marks one; Got counts 1 and 3 as held.
 * EstGood, EstBetl and EstDurch each drop talon cards first and leave a score in Points, so Init
 * is needed again before another estimate.
 */
using System;

namespace Marias.Game
{
    class TSuit
    {
        private int FIndex;
        private TSuitCards FCards = new TSuitCards();
        private int FCount;
        private TTalonCards FTalon;
        private int FBetlStart;
        private int FPoints;
        private TSuit FTrumps;

        public TSuit() { }

        public TSuit(int AIndex)
        {
            FIndex = AIndex;
        }

        public int Count
        {
            get { return FCount; }
        }

        public int Index
        {
            get { return FIndex; }
        }
        
        public TSuitCards Cards
        {
            get { return FCards; }
        }
        
        public TTalonCards Talon
        {
            get { return FTalon; }
        }

        public int BetlStart
        {
            get { return FBetlStart; }
        }

        public int Points
        {
            get { return FPoints; }
        }

        public TSuit Trumps
        {
            get { return FTrumps; }
            set { FTrumps = value; }
        }

        public int CardI(int ASuit, int AValue)
        {
            return Global.CardI(ASuit, AValue);
        }

        public int SuitI(int ACard)
        {
            return Global.SuitI(ACard);
        }
        
        public int ValueI(int ACard)
        {
            return Global.ValueI(ACard);
        }
        
        /// <summary>
        /// Rebuilds the slots, count, points and an empty Talon, discarding earlier drops; only
        /// cards whose suit matches this suit's index are read.
        /// </summary>
        public void Init(TCards ACards)
        {
            FCount = 0;
            FTalon = new TTalonCards();
            FPoints = 0;
            FBetlStart = 0;
            FCards = new TSuitCards();
            for (int I = 1; I <= 32; I++)
                if ((SuitI(I) == FIndex) && (ACards[I].Holder > 0))
                    if (ACards[I].State == CardState.stInHand)
                    {
                        FCards[ValueI(I)] = 1;
                        FCount++;
                    }
                    else
                        FCards[ValueI(I)] = 2;
        }
        
        public void Copy(TSuit ASuit)
        {
            FIndex = ASuit.Index;
            FCount = ASuit.Count;
            for (int I = 1; I <= 8; I++)
                FCards[I] = ASuit.Cards[I];
            FTalon = ASuit.Talon;
            FPoints = ASuit.Points;
            FBetlStart = ASuit.BetlStart;
        }

        public bool Got(int AValue)
        {
            return FCards[AValue] == 1 || FCards[AValue] == 3;
        }
        
        public bool Call()
        {
            return Got(6) && Got(7);
        }
        
        /// <summary>
        /// Unlike Call, any nonzero code counts, so a 6 or 7 coded 2 also makes this true.
        /// </summary>
        public bool CallBreak()
        {
            return FCards[6] > 0 || FCards[7] > 0;
        }
        
        /// <summary>
        /// For each talon slot drops the first held value in the order 5, 3, 2, 1, 6, 7; 4 and 8
        /// are never dropped, and if none of the six is held the slot is left as it was. Example:
        /// holding 1, 3, 4 and 8, DropGood(2) drops 3, then 1.
        /// </summary>
        public void DropGood(int ANumber)
        {
            int[] AE = { 5, 3, 2, 1, 6, 7 };
            int TempValue;

            for (int I = 1; I <= ANumber; I++)
            {
                for (int J = 1; J <= 6; J++)
                {
                    TempValue = AE[J - 1];
                    if (Got(TempValue))
                    {
                        FCards[TempValue] = 2;
                        FTalon[I] = CardI(FIndex, TempValue);
                        FCount--;
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Drops the highest held value per talon slot, DropLower the lowest; a dropped card is
        /// recoded 2.
        /// </summary>
        public void DropUpper(int ANumber)
        {
            for (int I = 1; I <= ANumber; I++)
            {
                for (int J = 8; J >= 1; J--)
                    if (Got(J))
                    {
                        FCards[J] = 2;
                        FTalon[I] = CardI(FIndex, J);
                        FCount--;
                        break;
                    }
            }
        }
        
        public void DropLower(int ANumber)
        {
            for (int I = 1; I <= ANumber; I++)
                for (int J = 1; J <= 8; J++)
                    if (Got(J))
                    {
                        FCards[J] = 2;
                        FTalon[I] = CardI(FIndex, J);
                        FCount--;
                        break;
                    }
        }
        
        public int Sharps()
        {
            int R = 0;
            if (Got(4)) R++;
            if (Got(8)) R++;
            
            return R;
        }
        
        /// <summary>
        /// Adds the AE weight of each held value, but when 4 is held and Count is at most 1 nothing
        /// is added. Example: 4 and 8 with Count 2 give 15 + 18 = 33.
        /// </summary>
        public int Strength()
        {
            int[] AE = { 5, 5, 5, 15, 8, 11, 12, 18 };
            int R = 0;
            
            for (int I = 1; I <= 8; I++)
                if (Got(I))
                    if (!Got(4) || Count > 1)
                        R += AE[I - 1];
            return R;
        }
        
        public int Leaks()
        {
            int R = 0;
            // Side suit: one card gives 15 with neither 4 nor 8, 20 for 4, 0 for 8; two cards give
            // 10 for 8 without 4, 20 for 4 without 8 (10 with a 7), 20 with neither, 0 with both;
            // three or more add 2 to 10, 10 or 20, e.g. three cards with 4 but no 8 or 7 give 10 +
            // 8 + 2 = 20.
            if (FIndex != FTrumps.Index)
                switch (Count)
                {
                    case 0:
                        R = 0;
                        break;
                    case 1:
                        if (Sharps() == 0) R = 15;
                        else
                            if (Got(4)) R = 20;
                        break;
                    case 2:
                        if (Got(8) && !Got(4)) R = 10;
                        else
                            if (!Got(8) && Got(4))
                            if (!Got(7)) R = 20;
                            else R = 10;
                        else
                            if (Sharps() == 0) R = 20;
                        break;
                    default:
                        if (Got(8) && !Got(4)) R = 10;
                        else
                            if (!Got(8) && Got(4))
                        {
                            R = 10;
                            if (Count == 3)
                                if (!Got(7)) R += 8;
                        }
                        else
                            if (!Got(8) && !Got(4))
                        {
                            R = 20;
                            if (!Got(7)) R += 2;
                        }
                        R += 2;
                        break;
                }
            else
            {
                // In the trump suit a missing 8 gives 10, a missing 4 gives 10 when Count is at
                // most 6, and missing both gives 20.
                if (!Got(8)) R = 10;
                if (!Got(4))
                    if (Count <= 6) R = 10;
                if (!Got(4) && !Got(8)) R += 10;
            }
            return R;
        }
        
        public int UpperMargin()
        {
            int R = 0;
            for (int I = 8; I >= 1; I--)
                if (FCards[Global.GoodValue(I)] != 0) R++;
                else
                    break;
            return R;
        }
        
        /// <summary>
        /// K is the percentage of the last AE row whose threshold ATrumps.Strength() exceeds; the
        /// result is APoints times K percent, rounded half-to-even by Math.Round. Example: strength
        /// 45 passes 44, so K is 50 and 10 points give 5; strength 1 or less leaves K at 0.
        /// </summary>
        public int CatchSharps(int APoints, TSuit ATrumps)
        {
            int[,] AE = new int[,]
                {{1, 0}, {20, 20}, {30, 30}, {40, 40}, {44, 50}, {48, 60}, {52, 70}, {56, 80}, {60, 90}, {65,
                100}};
            int K = 0;

            for (int I = 1; I <= 10; I++)
                if (ATrumps.Strength() > AE[I - 1, 0]) K = AE[I - 1, 1];
            if (K < 0) K = 0;
            return (int) Math.Round(APoints*K/100.0);
        }
        
        /// <summary>
        /// A score of -100 marks a suit that cannot supply ATalon discards without giving up 4 or
        /// 8, which DropGood never drops.
        /// </summary>
        public void EstGood(int ATalon, TSuit ATrumps, bool AAttackBonus)
        {
            FPoints = -100;
            if (FCount - Sharps() < ATalon) return;
            FPoints = 0;
            DropGood(ATalon);
            // Scored after the discards. Example: 8, 7, 6 and 4 left with Count 4 give 10 + 10 +
            // 40 + 10 = 70.
            if (ATrumps.Index == FIndex)
            {
                if (Got(8)) FPoints += 10;
                if (Got(8) && !Got(4) && FCount == 7) FPoints += 10;
                if (Got(4) && FCount > 1) FPoints += 10;
                if (Call()) FPoints += 40;
                if (FCount >= 5) FPoints += 10;
                else
                    if (FCount == 4 && Sharps() == 2) FPoints += 10;
                else
                    FPoints += CatchSharps(10, ATrumps);
            }
            else
            {
                if (FCount > 0)
                {
                    if (Got(8)) FPoints += 10;
                    if (Got(4))
                    {
                        if (AAttackBonus)
                        {
                            if (Got(8) || Got(7)) FPoints += Math.Min(10, CatchSharps(12, ATrumps));
                            else
                                if (Got(6)) FPoints += 6;
                            else
                                if (FCount > 1) FPoints += 3;
                        }
                        else
                            if (FCount > 1) FPoints += 8;
                    }

                    // A lone 8 earns CatchSharps(10), a lone card other than 4 or 8 earns
                    // CatchSharps(6), and a lone 4 earns nothing here.
                    if (Count == 1)
                    {
                        if (Got(8)) FPoints += CatchSharps(10, ATrumps);
                        else
                            if (!Got(4)) FPoints += CatchSharps(6, ATrumps);
                    }

                    else
                        if (Count == 2)
                    {
                        if (Got(8) && !Got(4)) FPoints += 2;
                    }
                    if (Call()) FPoints += 20;

                    if (AAttackBonus)
                    {
                        if (Count >= 0 && Sharps() == 0) FPoints -= Count;
                        if (Got(4) && !Got(8))
                            if (!Got(7) && Count == 2) FPoints -= 1;
                        if (Got(8) && Count >= 3) FPoints += 2;
                    }
                    else
                    {
                        if (Got(8) && Got(4)) FPoints -= 5;
                    }
                }
                else
                    FPoints += CatchSharps(20, ATrumps);
            }
        }
        
        /// <summary>
        /// AMax is the highest value coded 1 (0 if none), AGaps the code-0 slots below it, AEnemy
        /// all code-0 slots and AOver those above AMax. AMargin skips the run of 1s from value 1
        /// and counts 1s from the first break up to AMax; codes 2 and 3 count as neither. Example:
        /// codes 1,1,0,1,0,1,0,0 give AMax 6, AGaps 2, AEnemy 4, AOver 2, AMargin 2.
        /// </summary>
        public void Calculate(ref int AMax, ref int AGaps, ref int AMargin, ref int AEnemy, ref int AOver)
        {
            AMax = 0;
            AGaps = 0;
            AEnemy = 0;
            AMargin = 0;
            int V = 1;
            for (; V <= 8; V++)
                if (FCards[V] == 1) AMax = V;
            V = 1;
            for (; V <= AMax; V++)
                if (FCards[V] == 0) AGaps = AGaps + 1;
            V = 1;
            for (; V <= 8; V++)
                if (FCards[V] == 0) AEnemy = AEnemy + 1;
            AOver = AEnemy - AGaps;
            V = 1;
            
            for (; V <= AMax - 1; V++)
                if (!(FCards[V] == 1)) break;
                
            for (; V <= AMax; V++)
                if (FCards[V] == 1) AMargin = AMargin + 1;
        }
        
        /// <summary>
        /// Adds APoints rather than replacing the score. AStart 1 sets BetlStart to the lowest held
        /// card, since the downward loop assigns last at the smallest value, 2 to the highest, any
        /// other value to 0.
        /// </summary>
        public void MakeResult(int APoints, int AStart)
        {
            FPoints += APoints;
            FBetlStart = 0;
            switch (AStart)
            {
                case 1:
                    for (int I = 8; I >= 1; I--)
                        if (Got(I)) FBetlStart = CardI(FIndex, I);
                    break;
                case 2:
                    for (int I = 1; I <= 8; I++)
                        if (Got(I)) FBetlStart = CardI(FIndex, I);
                    break;
            }
        }
        
        /// <summary>
        /// Sums values coded 2, including cards held elsewhere; e.g. 2 and 5 give 7, so
        /// 2*TalonPower() adds 14.
        /// </summary>
        public int TalonPower()
        {
            int R = 0;
            for (int I = 8; I >= 1; I--)
                if (FCards[I] == 2) R += I;
            return R;
        }
        
        public void EstBetl(int ATalon, bool AStart)
        {
            // AE rows are Gaps, Margin, Enemy and points for a hand that does not lead; AF rows
            // are Margin, Gaps, Enemy and points after the top card is set aside. The first
            // matching row wins.
            int[,] AE = new int[,]
                {{1, 1, 7, 99}, {1, 1, 6, 99}, {1, 1, 5, 99}, {1, 1, 4, 95}, {1, 1, 3, 80}, {1, 1, 2, 70}, {1, 2,
                6, 90}, {1, 2, 5, 80}, {1, 2, 4, 70}, {1, 2, 3, 60}, {1, 3, 5, 60}, {1, 3, 4, 50}, {1, 3, 3,
                40}, {2, 1, 7, 85}, {2, 1, 6, 80}, {2, 1, 5, 75}, {2, 1, 4, 70}, {2, 1, 3, 50}, {2, 2, 6, 80},
                {2, 2, 5, 70}, {2, 2, 4, 50}, {3, 1, 7, 70}, {3, 1, 6, 60}, {3, 1, 5, 50}, {3, 2, 6, 50}, {3, 2,
                5, 40}, {4, 1, 7, 60}, {4, 1, 6, 50}, {4, 1, 5, 40}, {4, 2, 6, 30}};

            int[,] AF = new int[,] {{1, 1, 6, 80}, {1, 1, 5, 70}, {1, 1, 4, 40}, {1, 2, 6, 50}, {1, 2, 5, 50},
                {1, 2, 4, 40}, {2, 1, 5, 40}};

            int Max = 0;
            int Cnt = 0;
            int Gaps = 0;
            int Margin = 0;
            int IMargin = 0;
            int Enemy = 0;

            // FPoints is not cleared, so after Init a gapless hand that does not lead ends at 1 +
            // 100 = 101. A leading hand needs one card more than the talon, otherwise only the 1
            // is added.
            MakeResult(1, 0);
            Cnt = ATalon;
            if (AStart) Cnt++;
            if (FCount < Cnt) return;
            // IMargin receives AOver, the code-0 slots above the highest held card.
            Calculate(ref Max, ref Gaps, ref Margin, ref Enemy, ref IMargin);
            if (Gaps == 0)
            {
                DropLower(ATalon);
                if (!AStart)
                    MakeResult(100, 0);
                else
                    if (IMargin > 0)
                    MakeResult(100, 2);
            }
            else
            {
                DropUpper(ATalon);
                Calculate(ref Max, ref Gaps, ref Margin, ref Enemy, ref IMargin);
                if (Gaps == 0)
                {
                    if (!AStart)
                        MakeResult(100, 0);
                    else
                        if (IMargin > 0)
                        MakeResult(100, 2);
                }
                else
                    if (!AStart)
                {

                    for (int I = 1; I <= 30; I++)
                    {

                        if (Gaps == AE[I - 1, 0] && Margin == AE[I - 1, 1] && Enemy == AE[I - 1, 2])
                        {
                            MakeResult(AE[I - 1, 3], 0);
                            return;
                        }
                    }
                    MakeResult(2*TalonPower(), 0);
                }
                else
                {
                    // With no code-0 slot above its top card, a leading hand scores only if it
                    // holds value 1, and it leads its lowest card.
                    if (IMargin == 0)
                    {
                        if (Gaps == 1 && Got(1)) MakeResult(100, 1);
                        if (Gaps == 2 && Got(1)) MakeResult(50, 1);
                    }
                    else
                    {

                        if (Margin == 1) MakeResult(100, 2);
                        else
                        {
                            // Code 3 keeps the top card held for Got and the lead but hides it
                            // from Calculate, so the AF lookup measures the cards below it.
                            FCards[Max] = 3;
                            Calculate(ref Max, ref Gaps, ref Margin, ref Enemy, ref IMargin);

                            for (int I = 1; I <= 7; I++)
                            {
                                if (Margin == AF[I - 1, 0] && Gaps == AF[I - 1, 1] && Enemy == AF[I - 1, 2])
                                {
                                    MakeResult(AF[I - 1, 3], 2);
                                    return;
                                }
                            }
                            MakeResult(2*TalonPower(), 2);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Durch score for one suit: 100 when no card can be forced to lose a trick,
        /// otherwise a value from the AE table plus the margin and the card count.
        /// </summary>
        public void EstDurch(int ATalon)
        {
            int Max = 0;
            int[,] AE = new int[,] {{3, 4, 90}, {2, 4, 70}, {2, 3, 80}};

            // Unlike EstBetl the score starts from 0, and a suit shorter than the talon stays at
            // 0.
            FPoints = 0;
            if (FCount < ATalon) return;
            DropLower(ATalon);
            if (FCount == 0)
                FPoints = 100;
            else
            {
                FPoints = 0;
                Max = 8;
                int Gaps = 0;
                int Cnt = 0;
                int AMargin = 0;
                // Max ends at the lowest held value, Gaps counts code-0 slots from there up to 8,
                // and Cnt counts every code-0 slot.
                for (int I = 8; I >= 1; I--)
                    if (FCards[I] == 1) Max = I;
                for (int I = 8; I >= Max; I--)
                    if (FCards[I] == 0) Gaps++;
                for (int I = 1; I <= 8; I++)
                    if (FCards[I] == 0) Cnt++;
                // AMargin is the run of held cards down from 8; stopping at 8 keeps the index 8 -
                // AMargin from reaching 0.
                while (FCards[8 - AMargin] == 1)
                {
                    AMargin++;
                    if (AMargin == 8)
                        break;
                }

                // Example: 8, 7 and 5 held after the drop, 6 and 4 coded 0, give Max 5, Gaps 1,
                // Cnt 2, AMargin 2; AMargin is not below Cnt, so the score is 100 + 2 + 3 = 105.
                if (Gaps == 0 || !(AMargin < Cnt))
                    FPoints = 100;
                else
                    if (Cnt == 2 && Gaps == 2 && AMargin >= 1) FPoints = 80;
                else
                {
                    for (int I = 1; I <= 3; I++)
                        if (AMargin == AE[I - 1, 0] && Cnt == AE[I - 1, 1]) FPoints = AE[I - 1, 2];
                }
                FPoints += AMargin + FCount;
            }
        }
        
        public bool IsWeak()
        {
            return Got(4) && !Got(8) && !Got(6) && !Got(7);
        }
        
        /// <summary>
        /// Counts every nonzero slot, so unlike Count it includes cards coded 2.
        /// </summary>
        public int GetLength()
        {
            int R = 0;
            for (int I = 1; I <= 8; I++)
                if (FCards[I] > 0) R++;
            return R;
        }
        
        public int Value()
        {
            int R = 0;
            for (int I = 1; I <= 8; I++)
                if (Got(I)) R += I;
            return R;
        }
        
        public bool IsAce()
        {
            return Got(8) && Count == 1;
        }
    }
    
    class TSuits : ArrayOf<TSuit>
    {
        public TSuits()
            : base(4)
        {
        }
    }
}
