/*
 * Runs a computer seat for a three-seat trick-taking game. TPlayer keeps a 32-entry memory of each
 * card's holder and state, a hand, and one TEst estimator. Most decision methods re-initialise
 * that estimator from the memory before they read its scores. Init must run before any card
 * arrives through AddCard or TakeCard, because Init creates the hand. Some methods read estimator
 * results left by an earlier call instead of computing them, so call order matters. SelectCard's
 * betl lead, DropTalon's talon choice and FlekSeven's scores all depend on estimates made before
 * they run.
 */
using System;
using System.Linq;

namespace Marias.Game
{
    /// <summary>
    /// A fixed three-slot array, one entry per seat.
    /// </summary>
    public class TPlayers : ArrayOf<TPlayer>
    {
        public TPlayers()
            : base(3)
        {
        }
    }

    /// <summary>
    /// A computer seat: its hand, its memory of where each of the 32 cards is, and its bidding and
    /// doubling heuristics.
    /// </summary>
    public class TPlayer
    {
        /// <summary>
        /// Score thresholds compared against TEst estimates when choosing contracts and deciding on
        /// doubles.
        /// </summary>
        public const int gsBetl12 = 65;
        public const int gsBetl10 = 85;
        public const int gsDurch12 = 80;
        public const int gsDurch10 = 70;
        public const int gs100 = 70;
        public const int gs7 = 45;
        public const int gfGame = 40;

        public const int gpHuman = 1;
        public const int gpComp2 = 3;
        /// <summary>
        /// Seat number, stored as the Holder value for cards this seat owns, and compared with the
        /// buyer and first-doubler indexes.
        /// </summary>
        private int FIndex;
        private THand FHand;
        /// <summary>
        /// Per-card memory indexed 1..32. Its Holder and State together decide what Got reports and
        /// what the estimator sees on each Init.
        /// </summary>
        private TCards FCards;
        /// <summary>
        /// Shared estimator. Each Init discards earlier estimates, so a method that reads it
        /// without re-initialising sees whatever the last caller left behind.
        /// </summary>
        private TEst FEst;
        /// <summary>
        /// Pair points cached from the estimator or CountCalls; FlekGame reads this cache rather
        /// than recomputing it.
        /// </summary>
        private int FCalls;
        private bool FTrumpCall;
        /// <summary>
        /// Sum of the values of the two discarded talon cards. It is set in DropTalon, cleared in
        /// Init and read by FlekBad as betl danger.
        /// </summary>
        private int FTalonPower;

        /// <summary>
        /// Creates a seat without a card memory, so every method that touches FCards needs the
        /// constructor that takes an index.
        /// </summary>
        public TPlayer()
        {
        }

        public TPlayer(int AIndex)
        {
            FIndex = AIndex;
            FCards = new TCards();
        }

        public int Index
        {
            get { return FIndex; }
        }

        public THand Hand
        {
            get { return FHand; }
        }

        public TCards Cards
        {
            get { return FCards; }
        }

        public int Calls
        {
            get { return FCalls; }
        }

        public bool TrumpCall
        {
            get { return FTrumpCall; }
        }

        /// <summary>
        /// Needs Init first, because the hand object is created there. TakeCard reaches the same
        /// end state through Remember.
        /// </summary>
        public void AddCard(int ACard)
        {
            // Holder records whose card it is; the state marks it as in that hand.
            FCards[ACard].Holder = FIndex;
            FCards[ACard].State = CardState.stInHand;
            FHand.AddCard(ACard);
        }

        /// <summary>
        /// Clears the memory of all 32 cards to unknown with Holder 0, and creates a fresh hand and
        /// estimator. This must happen before cards are added and before any estimate is requested.
        /// </summary>
        public void Init()
        {
            FHand = new THand(FIndex);
            FEst = new TEst();
            for (int i = 1; i <= 32; i++)
            {
                FCards[i].Holder = 0;
                FCards[i].State = CardState.stUnknown;
            }
            FHand.Init();
            FTrumpCall = false;
            FTalonPower = 0;
        }

        /// <summary>
        /// Scores each suit from the first seven cards dealt and proposes a trump card from the
        /// strongest suit. If the spread between the best and worst suit is under 14, it takes card
        /// 10 of the hand instead.
        /// </summary>
        public int SelectTrump()
        {
            // Points per card value, read at index value minus 1. A suit holding values 8, 6 and 7
            // scores 7 + (3 + 8) + 4 = 22.
            int[] weights = { 4, 3, 3, 5, 3, 3, 4, 7 };

            int Showy = 8;
            int Hidden = 8;
            int minmax = 14;
            int result = 0;
            ArrayOfInt AWeights = new ArrayOfInt(4);
            ArrayOfInt ACalls = new ArrayOfInt(4);
            ArrayOfInt AAttacks = new ArrayOfInt(4);
            int Min;
            int Max;

            for (int i = 1; i <= 4; i++)
            {
                AWeights[i] = 0;
                ACalls[i] = 0;
                AAttacks[i] = 10;
            }
            for (int i = 1; i <= 7; i++)
            {
                int suit = Global.SuitI(FHand.Cards[i]);
                int value = Global.ValueI(FHand.Cards[i]);
                // weights is indexed by value minus 1, so ValueI must stay in the range 1..8.
                AWeights[suit] += weights[value - 1];
                if (value == 6 || value == 7)
                {
                    ACalls[suit]++;
                    // Every 6 or 7 in a suit adds Showy (8), so holding both gives 16. The second
                    // card's term adds zero while Hidden equals Showy.
                    if (ACalls[suit] == 1)
                        AWeights[suit] += Showy;
                    else
                        AWeights[suit] += (Hidden - Showy);
                }
                // Tracks the lowest GoodOrder rank held in each suit. The default of 10 stays
                // unchanged for a suit with no cards.
                if (AAttacks[suit] > Global.GoodOrder(value))
                    if (i <= 7) AAttacks[suit] = Global.GoodOrder(value);
            }
            // Max uses a strict comparison, so on equal suit weights the lower-numbered suit keeps
            // the proposed trump card.
            Min = 100;
            Max = 0;
            // With seven cards over four suits, an empty suit has weight 0 and drives Min to 0. In
            // that case the strongest suit needs at least 14 to avoid the fallback.
            for (int i = 1; i <= 4; i++)
            {
                if (AWeights[i] > Max)
                {
                    Max = AWeights[i];
                    // The proposed card lies in the strongest suit, at the value GoodValue gives
                    // for the lowest GoodOrder rank held there.
                    result = Global.CardI(i, Global.GoodValue(AAttacks[i]));
                }
                if (AWeights[i] < Min) Min = AWeights[i];
            }

            // Example: weights 13, 9, 5 and 0 give a spread of 13, below 14, so the suit choice is
            // dropped in favour of the hand's tenth card.
            if (Max - Min < minmax)
                result = FHand.Cards[10];
            return result;
        }

        /// <summary>
        /// Holder and State must both match. A card this seat put into the talon keeps its Holder
        /// but changes State, so Got then returns false.
        /// </summary>
        public bool Got(int ACard)
        {
            return (FCards[ACard].Holder == FIndex) && (FCards[ACard].State == CardState.stInHand);
        }

        /// <summary>
        /// True only when both the value-6 and value-7 cards of the suit are still held by this
        /// seat.
        /// </summary>
        public bool GotCall(int ASuit)
        {
            return Got(Global.CardI(ASuit, 6)) && Got(Global.CardI(ASuit, 7));
        }

        /// <summary>
        /// Each held 6+7 pair scores 20, or 40 (gfGame) when it is in the trump suit.
        /// </summary>
        public void CountCalls(int ATrump)
        {
            // Both caches are reset first, so a hand with no pairs ends with 0 and false.
            FCalls = 0;
            FTrumpCall = false;
            // ATrump is a card, not a suit, so its suit is compared with each loop suit. Example:
            // a trump-suit pair plus one other pair gives 40 + 20 = 60, with FTrumpCall true.
            for (int i = 1; i <= 4; i++)
                if (GotCall(i))
                    if (i == Global.SuitI(ATrump))
                    {
                        FTrumpCall = true;
                        FCalls = FCalls + gfGame;
                    }
                    else
                        FCalls = FCalls + 20;
        }

        /// <summary>
        /// Decides whether a weak trump hand should switch to betl. The estimated shortfall from 90
        /// points plus unseen pair points must reach 115 with suit 1 as trump, or 120 otherwise.
        /// Aces, sharps and long trumps can override that.
        /// </summary>
        public bool BetlEscape(TGameMode AMode, int ATrump)
        {
            bool result = false;
            // This re-initialises the shared estimator and leaves only the attack estimate in it.
            // SelectMode has to account for that after calling here.
            FEst.Init(FCards, AMode.Number, Global.SuitI(ATrump));
            FEst.EstGoodAttack(2);
            int escaped = (90 - FEst.PtsGame) + FEst.CallsNotSeen();
            // With no more than 20 unseen pair points the escape is refused outright, whatever the
            // shortfall.
            if (FEst.CallsNotSeen() <= 20)
                result = false;
            else
            {
                // Example: PtsGame 20 with 60 unseen pair points gives 70 + 60 = 130. That passes
                // 120 for a non-first trump suit, unless one of the overrides below applies.
                if (Global.SuitI(ATrump) == 1)
                    result = (escaped >= 115);
                else
                    result = (escaped >= 120);

                // The overrides run in order and later lines win. Six or more trumps, three aces
                // or six sharps always end with false, even after the 100-or-more branch has set
                // true.
                if (FEst.CallsNotSeen() < 100)
                {
                    if ((FEst.TrumpCount() >= 5) && (FEst.Aces() > 0)) result = false;
                }
                else
                {
                    if ((FEst.Aces() <= 2) && (FEst.TrumpCount() < 6)) result = true;
                }
                if ((FEst.Aces() >= 3) || (FEst.Sharps() >= 6)) result = false;
                if (FEst.TrumpCount() >= 6) result = false;
            }
            return result;
        }

        /// <summary>
        /// Picks the contract by trying the strongest one first: 100, then durch, then betl, then
        /// betl as an escape, and finally an ordinary game. PayOffer flags a weak ordinary game.
        /// </summary>
        public int SelectMode(TGameMode AMode, int ATrump, ref bool PayOffer)
        {
            int result = 0;
            PayOffer = false;
            // All three estimates are run up front so that the Pts100, Pts7 and calls values are
            // available to the tests below.
            FEst.Init(FCards, AMode.Number, Global.SuitI(ATrump));
            FEst.EstDurch(2);
            FEst.EstBetl(2);
            FEst.EstGoodAttack(2);
            FCalls = FEst.Calls();
            FTrumpCall = FEst.TrumpCall();
            if (FEst.Pts100 >= 70)
            {
                if (FEst.Pts7 >= gs7)
                    result = TGameMode.mtGood100;
                else
                    result = TGameMode.mtGood100no7;
            }
            else
                if (FEst.EstDurch(2) >= gsDurch12)
                result = TGameMode.mtDurchCompare;
            else
                    if (FEst.EstBetl(2) >= gsBetl12)
                result = TGameMode.mtBetlCompare;
            else
                        if (BetlEscape(AMode, ATrump))
            {
                // The estimator is reset so that the betl escape starts from clean betl estimates
                // instead of the state left by the attack evaluation.
                FEst.Init(FCards, AMode.Number, Global.SuitI(ATrump));
                FEst.EstBetl(2);
                result = TGameMode.mtBetlCompare;
            }
            else
            {
                // BetlEscape has just re-initialised the estimator with only an attack estimate,
                // so the attack estimate and the pair caches are recomputed before the ordinary
                // contracts are judged.
                FEst.EstGoodAttack(2);
                FCalls = FEst.Calls();
                FTrumpCall = FEst.TrumpCall();
                // These comparisons are strict, unlike the first 100 check. Pts100 of exactly 70
                // reaching this point no longer selects a 100 contract.
                if (FEst.Pts100 > 70)
                {
                    if (FEst.Pts7 > gs7) result = TGameMode.mtGood100;
                    else result = TGameMode.mtGood100no7;
                }
                else
                    if (FEst.Pts7 >= gs7) result = TGameMode.mtGameCompare;
                else
                {
                    result = TGameMode.mtGameClassic;
                    // Any one of the four tests below sets PayOffer, and none clears it. For
                    // example, PtsGame 20 is enough on its own.
                    if (FEst.PtsGame <= 20)
                        PayOffer = true;
                    // Example: PtsGame 30, Leaks 40 and 60 unseen pair points give 30 - (40 + 20)
                    // = -30, which does not set PayOffer.
                    int n = (FEst.PtsGame - (FEst.Leaks + (int)Math.Round(FEst.CallsNotSeen() * 1.0 / 3)));
                    if (n <= -40)
                        PayOffer = true;
                    if (FEst.CallsNotSeen() == 0 && FEst.Calls() == 0)
                        if (FEst.PtsGame <= 25)
                            PayOffer = true;
                    if (FEst.TrumpSharps() == 0 && FEst.TrumpCount() <= 4)
                        if (FEst.Calls() == 0 && FEst.Sharps() <= 3)
                            PayOffer = true;
                }
            }
            return result;
        }

        public int SelectCard(TGameMode AMode, int ATrump, int ABuyer, TGameFlek AFlek, TTricks ATricks)
        {
            int result = 0;
            // The betl buyer's opening lead comes from the estimator. If it gives none, a random
            // card from the ten in hand is used.
            if (AMode.Betl && (FIndex == ABuyer) && ATricks.Count == 0)
            {
                // BetlStart is read from the estimator state left by earlier calls; no estimate is
                // run here.
                result = FEst.BetlStart;
                if (result == 0) result = FHand.Cards[Global.GetRand(1, 10)];
            }
            else
            {
                // A new brain is built for every move, and it shares this seat's card memory. Betl
                // is tested first, then durch, then 100, and any other mode gets TGoodBrain.
                TBrain calc;
                if (AMode.Betl) calc = new TBetlBrain(FIndex);
                else if (AMode.Durch) calc = new TDurchBrain(FIndex);
                else if (AMode.G100) calc = new T100Brain(FIndex);
                else calc = new TGoodBrain(FIndex);
                calc.Init(FCards, AMode, Global.SuitI(ATrump), ABuyer, AFlek, ATricks);
                result = calc.SelectMove();
            }
            return result;
        }

        /// <summary>
        /// Uses the two cards the estimator chose for the talon. They are marked as state 2 so they
        /// still count as known, and their value sum feeds FTalonPower.
        /// </summary>
        public void DropTalon(ref TTalonCards ATalon)
        {
            // The talon cards come from the estimator's last result, so a preceding estimate must
            // have filled FEst.Talon.
            ATalon = FEst.Talon;
            FHand.DropCard(ATalon[1]);
            FHand.DropCard(ATalon[2]);
            FCards[ATalon[1]].State = CardState.stInTalon;
            FCards[ATalon[2]].State = CardState.stInTalon;
            // Example: discarding cards of values 8 and 7 gives 15. That reaches the 13 that
            // FlekBad treats as betl danger.
            FTalonPower = Global.ValueI(ATalon[1]) + Global.ValueI(ATalon[2]);
        }

        /// <summary>
        /// Only talon-marked cards return to unknown, and their Holder is left as it was.
        /// </summary>
        public void ForgetTalon()
        {
            for (int i = 1; i <= 32; i++)
                if (FCards[i].State == CardState.stInTalon)
                    FCards[i].State = CardState.stUnknown;
        }

        public bool SuitReply()
        {
            bool result = true;
            // The estimator is initialised without a trump suit. A false reply means the hand
            // scores high for durch (above 70) or for betl (above gsBetl10, 85).
            FEst.Init(FCards, 1);
            FEst.EstDurch(1);
            FEst.EstBetl(1);
            if (FEst.EstDurch(1) > 70)
                result = false;
            else
                if (FEst.EstBetl(1) > gsBetl10)
                result = false;
            return result;
        }

        /// <summary>
        /// Each game double lowers the points the bot credits itself by 12. Re and Re7 use 10 per
        /// double, and only below 90 and at or below 70.
        /// </summary>
        public int RePt(int APoints, TGameFlek AFlek)
        {
            // Example: 60 points after two game doubles become 60 - 24 = 36.
            return (APoints - 12 * AFlek.Game);
        }

        public int Re(int APoints, TGameFlek AFlek)
        {
            // Example: 85 points with one game double become 75, while 90 or more are returned
            // unchanged.
            if (APoints < 90)
                return APoints - 10 * AFlek.Game;
            return APoints;
        }

        public int Re7(int APoints, TGameFlek AFlek)
        {
            // Uses the seven-double count, not the game-double count.
            if (APoints <= 70)
                return APoints - 10 * AFlek.Seven;
            return APoints;
        }

        /// <summary>
        /// The loop tests ten thresholds, 10 through 14.5 in steps of 0.5. For example, an average
        /// strength of 12.2 passes five of them and earns 20.
        /// </summary>
        public int BonusForStrength()
        {
            int result = 0;
            double a = 10;
            while (a < 15)
            {
                if (FEst.AverageStrength() > a) result += 4;
                a += 0.5;
            }
            // Every weak suit of three or more cards subtracts 20, so the total can go as low as
            // 40 - 80 = -40.
            for (int i = 1; i <= 4; i++)
                if (FEst.Suits[i].IsWeak())
                    if (FEst.Suits[i].Count == 3) result -= 20; else if (FEst.Suits[i].Count > 3) result -= 20;
            return result;
        }

        /// <summary>
        /// Earns 3 for each margin step from 4 through 10, so the maximum is 21. For example, a
        /// margin of 6 earns 9.
        /// </summary>
        public int BonusForUpperMargin()
        {
            int result = 0;
            for (int i = 4; i <= 10; i++)
                if (FEst.UpperMargin() >= i) result += 3;
            return result;
        }

        /// <summary>
        /// Decides whether to double the game. The buyer compares discounted points with a
        /// threshold that grows with estimated danger; defenders compare with a base of 40 that has
        /// been adjusted.
        /// </summary>
        public bool FlekGame(TGameMode AMode, int ABuyer, TGameFlek AFlek)
        {
            bool result = false;
            int delta = 0;
            // Doubles on a 100 or seven announcement are never made here, and the method returns
            // false at once.
            if (AMode.A100) return result; else if (AMode.A7) return result;
            if (FIndex == ABuyer)
            {
                // Relies on Flek having re-initialised the estimator just before this call.
                FEst.EstGoodAttack(0);
                if (AMode.Number < 3)
                {
                    // Here delta is the threshold the discounted points must beat. Example:
                    // PtsGame 50 with 20 pair points starts at 60, and the strength, margin and
                    // trump features below lower it.
                    delta = 90 - FEst.PtsGame + FEst.Calls();
                    delta -= BonusForStrength();
                    delta -= BonusForUpperMargin();
                    if (FEst.TrumpCount() >= 3)
                    {
                        if (FEst.Aces() >= 3) delta -= (FEst.TrumpCount() + 10);
                        if (FEst.Aces() == 4) delta -= (FEst.TrumpCount() + 10);
                        if (FEst.Sharps() >= 6) delta -= 10;
                    }
                    if (FEst.TrumpCount() >= 4)
                    {
                        if (FEst.SuitAces() >= 2) delta -= 10;
                        if (FEst.TrumpSharps() > 0) if (FEst.TrumpCallBreak()) delta -= 5;
                        if (FEst.TrumpSharps() == 2) delta -= 5;
                        if (FEst.NonTrumpAces() > 0) if (FEst.SuitCount() < 4) delta -= 5;
                        if (FEst.SuitCount() == 3) if (FEst.Suits[FEst.ShortestSuit()].IsAce()) delta -= 10;
                        if (FEst.SuitCount() == 2) delta -= 10;
                        if ((FEst.Aces() == 4) && (FEst.TrumpSharps() == 2)) delta -= 20;
                    }
                    if (FEst.TrumpCount() >= 5)
                    {
                        if (FEst.SuitAces() >= 1) delta -= 10;
                        if (FEst.SuitCount() == 2) delta -= 10;
                        if (FEst.SuitCount() == 3) if (FEst.Suits[FEst.ShortestSuit()].IsAce()) delta -= 10;
                        if ((FEst.TrumpSharps() == 2) && FEst.TrumpCallBreak() && (FEst.Aces() > 1)) delta -= 10;
                        // FCalls here is the value Flek cached from the estimator before calling
                        // this method.
                        if ((FEst.TrumpSharps() == 2) && FEst.TrumpCallBreak() && (FCalls > 0)) delta -= 10;
                    }
                    if (FEst.TrumpCount() >= 6)
                    {
                        if (FEst.TrumpSharps() == 2) delta -= 10;
                        if (FEst.SuitAces() > 0) delta -= 10;
                        if (FEst.TrumpAce()) if (FEst.TrumpCallBreak()) delta -= 10;
                        if (FEst.Aces() >= 2) delta -= 10;
                        if (FEst.SuitCount() == 2) delta -= 10;
                        if (FEst.Calls() > 0) delta -= 10;
                    }
                    // Short trump holdings raise the threshold, and further after an earlier game
                    // double.
                    if (FEst.TrumpCount() <= 4) if (AMode.G7) delta += 10;
                    if (FEst.TrumpCount() <= 3) if (FEst.TrumpSharps() < 2) delta += 10;
                    if (FEst.TrumpCount() <= 3) if (!FEst.TrumpCallBreak()) delta += 30;
                    if (FEst.TrumpCount() <= 2) delta += 20;
                    if (AFlek.Game > 1)
                    {
                        if (FEst.TrumpCount() <= 3) delta += 10;
                        if (!FEst.TrumpCall())
                        {
                            delta += 10;
                            if (FEst.TrumpCount() <= 3) delta += 10;
                            if (FEst.TrumpCount() <= 3) delta += 10;
                        }
                    }
                    // The threshold is clamped at zero before unseen pair points are added. At the
                    // first double, the first 10 of those points are ignored.
                    delta = Math.Max(delta, 0);
                    if (AFlek.Game == 1)
                        delta = delta + Math.Max((FEst.CallsNotSeen() - 10), 0);
                    else
                        delta = delta + FEst.CallsNotSeen();

                    // Example: PtsGame 70 with one double and a threshold of 30 plus 40 unseen
                    // pair points gives 30 + 30 = 60. RePt gives 58, which is not above 60, so no
                    // double.
                    result = (RePt(FEst.PtsGame, AFlek) > delta);
                }
                else
                {
                    // Non-ordinary buyer modes compare the 100 estimate, after Re's discount, with
                    // gsDurch12 (80).
                    result = (Re(FEst.Pts100, AFlek) >= gsDurch12);
                }
            }
            else
            {
                // Defenders use the defence estimate. For modes other than classic and compare,
                // result stays false unless the 100 check at the end applies.
                FEst.EstGoodDefence();
                if ((AMode.Number == TGameMode.mtGameClassic) || (AMode.Number == TGameMode.mtGameCompare))
                {
                    delta = gfGame;

                    if (AMode.Number == TGameMode.mtGameCompare)
                    {
                        if (FEst.TrumpSharps() == 0) delta += 10;
                        if (AFlek.Seven == 1) delta -= 10;
                    }
                    // Before any game double the start of 40 is reshaped in both directions. Once
                    // a double exists, it only rises.
                    if (AFlek.Game == 0)
                    {
                        if (!FEst.TrumpCallBreak()) delta += gfGame;

                        if (FEst.CallsNotSeen() >= 60) delta += 10;
                        if (FEst.TrumpCallBreak())
                        {
                            if (FEst.SuitCount() < 4) delta -= 10;
                            if ((FEst.TrumpSharps() > 0) && (FEst.Sharps() > 1) && (FEst.Aces() > 0)) delta -= 10;
                        }
                        if (FEst.TrumpCount() >= 2)
                        {
                            if (FEst.SuitCount() < 4) delta -= 5;
                            if (FEst.TrumpCallBreak() && (FEst.TrumpSharps() > 0)) delta -= 5;
                            if (FEst.TrumpCallBreak()) delta -= 5;
                        }
                        if (FEst.TrumpCount() >= 3)
                        {
                            if (FEst.SuitCount() < 4) delta -= 5;
                            if (FEst.TrumpCallBreak()) delta -= 5;
                            if (FEst.TrumpSharps() == 2) delta -= 8;
                            if (FEst.TrumpSharps() > 0) delta -= 8;
                            if (FEst.TrumpAce()) delta -= 8;
                        }
                        if (FEst.TrumpCount() >= 4) delta -= 10;
                        if (FEst.Aces() >= 2) delta -= 10;
                        if (FEst.Aces() >= 3) delta -= 10;
                        if (FEst.Sharps() >= 3) delta -= 5;
                        if (AMode.Number != TGameMode.mtGameCompare)
                        {
                            if (FEst.TrumpCallBreak() && (FEst.Sharps() >= 2)) delta -= 10;
                            if (FEst.TrumpStrength() >= gfGame) delta -= 20;
                        }
                        if (FEst.CallsNotSeen() == 0) delta -= 5;
                        if (FEst.CallsNotSeen() == 20) delta -= 5;
                    }
                    else
                    {
                        if (FEst.TrumpCall()) delta += 10;
                        if (!FEst.TrumpCallBreak()) delta += 20;
                        if (FEst.TrumpSharps() == 0) delta += 10;
                    }
                    // The defender test is inclusive, while the buyer test above is strict.
                    result = (RePt(FEst.PtsGame, AFlek) >= delta);
                    // Against a pay-offer contract, a first double needs both 60 points and a pair
                    // worth at least 20.
                    if (AMode.PayOffer)
                        if (AFlek.Game == 0)
                            result = (FEst.PtsGame >= 60) && (FEst.Calls() >= 20);
                    // At the second double, a defender other than the first doubler doubles again
                    // with any pair above 20, or with a 20 pair backed by trumps, a trump sharp
                    // and two aces.
                    if (AFlek.Game == 2)
                        if (AFlek.GameFirst != FIndex)
                        {
                            if (FEst.Calls() == 20)
                            {
                                if ((FEst.TrumpCount() >= 2) && (FEst.TrumpSharps() > 0) && (FEst.Aces() > 1)) result = true;
                            }
                            if (FEst.Calls() > 20) result = true;
                        }
                }
                // For a 100 contract this replaces everything decided above.
                if (AMode.G100)
                    result = (Re(FEst.Pts100, AFlek) >= 70);
            }
            return result;
        }

        /// <summary>
        /// Decides whether to double the seven. The buyer counts long trumps and margin. Defenders
        /// holding the trump seven double when no more than 60 pair points are unseen.
        /// </summary>
        public bool FlekSeven(TGameMode AMode, int ABuyer, TGameFlek AFlek)
        {
            bool result = false;
            if (AMode.A7) return result;
            else if (AMode.A100) return result;
            // No estimate is run here. The scores come from Flek's Init, and from whichever attack
            // or defence estimate FlekGame ran if the game question was asked.
            if (FIndex == ABuyer)
            {
                // The buyer only answers when the seven-double count is exactly 1; otherwise it
                // stays false.
                if (AFlek.Seven == 1)
                {
                    if ((FEst.TrumpCount() >= 6) && (FEst.UpperMargin() > 0)) result = true;
                    if (FEst.TrumpCount() == 5)
                    {
                        if (FEst.NonTrumpMargin() >= 4) result = true;
                        if ((FEst.NonTrumpMargin() >= 3) && (FEst.TrumpSharps() > 0)) result = true;
                        if ((FEst.NonTrumpMargin() >= 2) && (FEst.TrumpSharps() == 2)) result = true;
                    }
                    if (FEst.TrumpCount() == 4)
                    {
                        if ((FEst.NonTrumpMargin() >= 4) && (FEst.TrumpSharps() == 2)) result = true;
                    }

                }
            }
            else
            {
                if (AMode.G100) return result;
                if (FEst.TrumpSeven())
                    result = (FEst.CallsNotSeen() <= 60);

                else
                    if (AFlek.Seven == 0)
                {
                    if (FEst.Pts7 >= 60) result = true;
                    if ((FEst.PtsGame > gsDurch12) && (FEst.TrumpCount() > 1) && (FEst.TrumpCallBreak())) result = true;
                    if ((FEst.TrumpCount() == 3) && (FEst.TrumpSharps() == 2)) if ((FEst.SuitCount() == 4) && (FEst.Suits[FEst.LongestSuit()].Count <= 3)) result = true;
                    if (FEst.TrumpCallBreak())
                    {
                        if (FEst.TrumpCall())
                        {
                            if (FEst.TrumpCount() >= 3) result = true;
                            if ((FEst.Calls() >= 60) && (FEst.Aces() > 0)) result = true;
                        }
                        if (FEst.TrumpStrength() >= gfGame) if ((FEst.SuitCount() == 4) && (FEst.Aces() >= 2)) result = true;
                        if ((FEst.TrumpCount() >= 3) && (FEst.TrumpSharps() == 2) && (FEst.Aces() > 0)) result = true;
                    }
                    if ((AFlek.Game == 1))
                        if ((AFlek.GameFirst != FIndex))
                        {
                            if ((FEst.Calls() >= gfGame) && (FEst.Sharps() > 2)) result = true;
                            if (FEst.TrumpCount() >= 2)
                            {
                                if (FEst.TrumpSharps() >= 1 && (FEst.Aces() >= 3) && (FEst.SuitCount() == 4)) result = true;
                                if (FEst.TrumpCount() > 2) result = true;
                            }
                        }
                }
                else
                    if (AFlek.Seven == 2)
                    result = (FEst.TrumpCount() >= 5);
            }

            return result;
        }

        public bool FlekA100()
        {
            // Shares its 70 cut-off with the first 100 check in SelectMode.
            return (FEst.Pts100 >= 70);
        }

        public bool FlekA7(TGameFlek AFlek)
        {
            // Example: five trumps including the seven, no seven double yet and an upper margin of
            // 3 gives true. Six trumps with the seven gives true regardless of margin or doubles.
            return FEst.TrumpSeven() && (((FEst.TrumpCount() == 5) && (AFlek.Seven == 0) && (FEst.UpperMargin() >= 3)) || (FEst.TrumpCount() > 5));
        }

        /// <summary>
        /// Sets all four double flags. A100 and A7 are only considered in the first round of a
        /// trump game. Each one overrides the matching ordinary double.
        /// </summary>
        public void Flek(TGameMode AMode, int ATrump, int ABuyer, TGameFlek AFlek, bool AGameQ, bool ASevenQ, ref bool FG, ref bool F7, ref bool A7, ref bool A100)
        {
            // Both announcements are cleared first, so they stay false outside a first-round trump
            // game.
            A100 = false;
            A7 = false;
            // This Init serves every check below. FlekGame must run before FlekSeven so that the
            // seven check sees the estimate the game check produced.
            FEst.Init(FCards, AMode.Number, Global.SuitI(ATrump));
            FCalls = FEst.Calls();
            FTrumpCall = FEst.TrumpCall();
            if (AGameQ) FG = FlekGame(AMode, ABuyer, AFlek);
            else FG = false;
            if (ASevenQ) F7 = FlekSeven(AMode, ABuyer, AFlek);
            else F7 = false;

            if ((AFlek.Round == 1) && (AMode.IsGood))
            {
                if (!AMode.G100 && !AMode.A100) A100 = FlekA100();
                if (!AMode.G7 && !AMode.A7) A7 = FlekA7(AFlek);
            }

            if (A100) FG = false;
            if (A7) F7 = false;
        }

        public int SelectBadMode(TGameMode AMode)
        {
            int result;
            // Initialised without a trump suit. A trump-game mode yields durch at 80 or more and
            // betl otherwise. Other modes always yield durch.
            FEst.Init(FCards, AMode.Number);
            if (AMode.IsGood)
            {
                if (FEst.EstDurch(2) >= gsDurch12)
                    result = TGameMode.mtDurchCompare;
                else
                {
                    FEst.EstBetl(2);
                    result = TGameMode.mtBetlCompare;
                }
            }
            else
            {
                FEst.EstDurch(2);
                result = TGameMode.mtDurchCompare;
            }
            return result;
        }

        /// <summary>
        /// Doubling for betl and durch. In the first round, a strong defender against betl
        /// announces durch and returns at once.
        /// </summary>
        public void FlekBad(TGameMode AMode, int ABuyer, TGameFlek AFlek, bool AQG, ref bool AFG, ref bool AADurch)
        { 
            AFG = false;
            AADurch = false;
            FEst.Init(FCards, AMode.Number);
            if (FIndex == ABuyer)
            {
                switch (AMode.Number)
                {
                    // The buyer doubles betl at 90 and durch at 100. Other modes leave the flag
                    // false.
                    case TGameMode.mtBetlCompare: AFG = (FEst.EstBetl(0) >= 90);
                        break;
                    case TGameMode.mtDurchCompare: AFG = (FEst.EstDurch(0) >= 100);
                        break;
                }
            }
            else
            {
                if (AMode.Betl)
                {
                    if (AFlek.Round == 1)
                    {
                        // The durch announcement ends the method with the double flag still false.
                        if ((FEst.EstDurch(2) > 90) || (FEst.EstDurch(1) > 60))
                        {
                            AADurch = true;
                            return;
                        }
                    }
                    if (AFlek.Game == 0)
                    {
                        // The earlier EstDurch calls changed the estimator, so it is
                        // re-initialised before the betl estimate.
                        FEst.Init(FCards, AMode.Number);
                        FEst.EstBetl(0);
                        if ((FEst.SuitCount() == 4) && (FEst.AverageValue() < 4.2)) AFG = true;
                        if ((FEst.SuitCount() == 2) && (FEst.AverageValue() < 5)) AFG = true;
                        if ((FEst.SuitCount() < 4) && (FTalonPower >= 11)) AFG = true;
                        // Remembered talon values from DropTalon count toward this, so a high
                        // talon is treated as betl danger.
                        if (FTalonPower >= 13) AFG = true;
                        // This assignment replaces the flag rather than adding to it. With a
                        // single non-ace card in the shortest suit, it can clear a double set by
                        // the tests above.
                        if ((FEst.Suits[FEst.ShortestSuit()].Count == 1) && (!FEst.Suits[FEst.ShortestSuit()].IsAce())) 
                            AFG = FEst.AverageValue() < 4.5;
                    }

                }
                if (AMode.Durch)
                {
                    if (AFlek.Game == 0)
                    {
                        // Against durch, a defender doubles only before any game double and only
                        // with three or more aces.
                        if (FEst.Aces() >= 3) AFG = true;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites both fields. Holder and State values are stored as given, without checks.
        /// </summary>
        public void Remember(int ACard, int AHolder, int AState)
        {
            FCards[ACard].Holder = AHolder;
            FCards[ACard].State = AState;
        }

        public void MarkTalon(TTalon ATalon)
        {
            // Only State changes, so each talon card keeps its previous Holder.
            FCards[ATalon.GetCard(1)].State = CardState.stInTalon;
            FCards[ATalon.GetCard(2)].State = CardState.stInTalon;
        }

        public void TakeCard(int ACard)
        {
            // Gives the same end state as AddCard: the card is in this hand, recorded as held by
            // this seat.
            FHand.AddCard(ACard);
            Remember(ACard, FIndex, CardState.stInHand);
        }
    }
}
