/*
 * Checks single rules on small hand-built positions. Seat fills the hands and sets the mode, trump
 * card, buyer and leader, and tests play a card or two before reading LegalMoves for the seat at
 * Compass. Other tests drive TBrain and TTricks directly.
 */
using Marias.Game;
using Xunit;

namespace Marias.Tests
{
    /// <summary>
    /// The rules that play rests on, with hearts (suit 1) as trumps and seat 1 as the buyer.
    /// </summary>
    public class RuleTests
    {
        private static int C(int suit, int value)
        {
            return Global.CardI(suit, value);
        }

        /// <summary>
        /// Hands may be short or empty. LegalMoves takes the trump suit from the trump card, so
        /// C(1, 8) makes suit 1 trumps.
        /// </summary>
        private static Table Seat(int mode, int leader, int[] hand1, int[] hand2, int[] hand3)
        {
            Table table = new Table();
            int[][] hands = { hand1, hand2, hand3 };
            for (int seat = 1; seat <= 3; seat++)
                foreach (int card in hands[seat - 1])
                    table.Players[seat].AddCard(card);
            table.Mode.SetNumber(mode);
            table.Trump = C(1, 8);
            table.Buyer = 1;
            table.Compass = leader;
            return table;
        }

        [Fact]
        public void AnswerMustBeatFollowOrTrump()
        {
            // Beat the led card when possible.
            Table table = Seat(GameMode.gmGame, 1, new[] { C(2, 5) }, new[] { C(2, 1), C(2, 8), C(1, 1) }, new int[0]);
            // Of seat 2's cards, only C(2, 8) beats C(2, 5).
            table.Play(C(2, 5));
            TLegalMoves moves = table.LegalMoves();
            Assert.Equal(1, moves.Count);
            Assert.True(moves.IsLegal(C(2, 8)));

            // Follow the suit when it can't be beaten.
            table = Seat(GameMode.gmGame, 1, new[] { C(2, 8) }, new[] { C(2, 1), C(2, 2), C(1, 1) }, new int[0]);
            table.Play(C(2, 8));
            moves = table.LegalMoves();
            Assert.Equal(2, moves.Count);
            Assert.False(moves.IsLegal(C(1, 1)));

            // Trump when void.
            table = Seat(GameMode.gmGame, 1, new[] { C(2, 8) }, new[] { C(1, 1), C(3, 1) }, new int[0]);
            table.Play(C(2, 8));
            moves = table.LegalMoves();
            Assert.Equal(1, moves.Count);
            Assert.True(moves.IsLegal(C(1, 1)));
        }

        [Fact]
        public void ThirdSeatAfterATrumpFollowsSuitOrOvertrumps()
        {
            Table table = Seat(GameMode.gmGame, 1, new[] { C(2, 5) }, new[] { C(1, 3) }, new[] { C(2, 1), C(1, 8) });
            table.Play(C(2, 5));
            table.Play(C(1, 3));
            TLegalMoves moves = table.LegalMoves();
            // Seat 3 still holds suit 2, so it must follow with C(2, 1), even though C(1, 8) would
            // beat the trump C(1, 3).
            Assert.Equal(1, moves.Count);
            Assert.True(moves.IsLegal(C(2, 1)));

            table = Seat(GameMode.gmGame, 1, new[] { C(2, 5) }, new[] { C(1, 3) }, new[] { C(1, 2), C(1, 8), C(3, 1) });
            table.Play(C(2, 5));
            table.Play(C(1, 3));
            moves = table.LegalMoves();
            // Void in suit 2, seat 3 must overtrump: C(1, 8) beats C(1, 3), while C(1, 2) doesn't.
            Assert.Equal(1, moves.Count);
            Assert.True(moves.IsLegal(C(1, 8)));
        }

        [Fact]
        public void SevenBuyerKeepsTheTrumpSevenUntilItIsForced()
        {
            Table table = Seat(GameMode.gm7, 1, new[] { C(1, 1), C(1, 4), C(2, 2) }, new int[0], new int[0]);
            TLegalMoves moves = table.LegalMoves();
            // On lead in gm7, the buyer may not play C(1, 1) while holding other cards, but C(1,
            // 4) is legal.
            Assert.False(moves.IsLegal(C(1, 1)));
            Assert.True(moves.IsLegal(C(1, 4)));

            // Trumps led, and the seven is the buyer's only trump.
            table = Seat(GameMode.gm7, 3, new[] { C(1, 1), C(2, 2) }, new int[0], new[] { C(1, 3) });
            // Seat 3 leads, and Play moves Compass on to seat 1, the buyer, who must follow trumps
            // with C(1, 1).
            table.Play(C(1, 3));
            moves = table.LegalMoves();
            Assert.True(moves.IsLegal(C(1, 1)));
            Assert.False(moves.IsLegal(C(2, 2)));
        }

        [Fact]
        public void CallKingIsNotPlayedAlone()
        {
            Table table = Seat(GameMode.gmGame, 1, new[] { C(3, 6), C(3, 7), C(2, 2) }, new int[0], new int[0]);
            TLegalMoves moves = table.LegalMoves();
            // Holding C(3, 6), the buyer may not lead C(3, 7) of the same suit, while C(3, 6)
            // itself may lead.
            Assert.False(moves.IsLegal(C(3, 7)));
            Assert.True(moves.IsLegal(C(3, 6)));
        }

        [Fact]
        public void TrickHolderInTrumpGameAndInBetl()
        {
            TTrick trick = new TTrick();
            trick.Init();
            trick.AddCard(C(2, 4), 1);
            trick.AddCard(C(2, 7), 2);
            trick.AddCard(C(1, 1), 3);
            TGameMode mode = new TGameMode();
            TBrain brain = new TBrain(0);

            // In a trump game the ten beats the king, and a trump beats both.
            mode.SetNumber(GameMode.gmGame);
            brain.Init(mode, 1);
            // With trump suit 1, seat 3's C(1, 1) takes the trick, and GetWinner picks C(2, 4)
            // over C(2, 7).
            Assert.Equal(3, brain.GetTrickHolder(trick));
            Assert.Equal(C(2, 4), brain.GetWinner(C(2, 7), C(2, 4)));

            // In betl there are no trumps and the king beats the ten.
            mode.SetNumber(GameMode.gmBetl);
            brain.Init(mode, 1);
            // Under gmBetl the same trick goes to seat 2: C(1, 1) is off suit, and C(2, 7) ranks
            // above C(2, 4).
            Assert.Equal(2, brain.GetTrickHolder(trick));
        }

        [Fact]
        public void TricksCountTenForASharpAndTenForTheLastTrick()
        {
            TTricks tricks = new TTricks();
            tricks.Init();
            for (int trick = 1; trick <= 10; trick++)
            {
                // Trick t holds cards 3t-2 to 3t, each given to seat card % 3 + 1. Holders are set
                // directly: seat 1 for tricks 1 and 10, and seat 2 for the rest.
                for (int card = 3 * trick - 2; card <= 3 * trick; card++)
                    tricks.AddCard(card, card % 3 + 1);
                tricks.GetCurrentTrick().Holder = trick == 1 || trick == 10 ? 1 : 2;
            }
            // Cards 1 to 30 hold seven sharps: 4, 8, ..., 28; card 28 lies in the last trick.
            Assert.Equal(20, tricks.GetPoints(1));
            // Tricks 2 to 9 hold cards 4 to 27 and the sharps 4, 8, ..., 24, six of them, for 60
            // points; seat 3 holds no trick.
            Assert.Equal(60, tricks.GetPoints(2));
            Assert.Equal(0, tricks.GetPoints(3));
            // Card 5 went down second in trick 2.
            Assert.Equal(2, tricks.DownInOrder(5));
        }

        [Fact]
        public void CascadeNeedsTheTopOfEverySuitHeld()
        {
            // Swapping C(3, 4) for C(3, 7) leaves suit 3 with values 8 and 7 and turns the result
            // false.
            int[] cascade = { C(1, 8), C(1, 4), C(1, 7), C(1, 6), C(1, 5), C(2, 8), C(2, 4), C(2, 7), C(3, 8), C(3, 4) };
            Assert.True(GotCascade(cascade));
            cascade[9] = C(3, 7);
            Assert.False(GotCascade(cascade));
        }

        /// <summary>
        /// Fills a fresh seat-1 player, then gives TBrain its cards, mode gmGame and trump suit 1
        /// before calling GotCascade.
        /// </summary>
        private static bool GotCascade(int[] hand)
        {
            TPlayer player = new TPlayer(1);
            player.Init();
            foreach (int card in hand)
                player.AddCard(card);
            TGameMode mode = new TGameMode();
            mode.SetNumber(GameMode.gmGame);
            TBrain brain = new TBrain(1);
            brain.Init(player.Cards, mode, 1);
            return brain.GotCascade();
        }
    }
}
