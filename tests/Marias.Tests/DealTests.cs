/*
 * Runs deals through the test Table, which deals from a TPack, asks the seat at Compass for a card
 * and moves the lead after each trick. One test plays sixty full deals, checking every card with
 * LegalMoves and the points at the end. The other two fix every card, one so the buyer must lead
 * from only trumps and one so its talon choice is forced.
 */
using Marias.Game;
using Xunit;

namespace Marias.Tests
{
    public class DealTests
    {
        /// <summary>
        /// A deal among three computer seats: the hatter takes trump and contract, lays the talon
        /// as the timer's step does, and every card played in ten tricks is a legal one.
        /// </summary>
        [Fact]
        public void ComputerSeatsPlayAWholeDealByTheRules()
        {
            for (int deal = 0; deal < 60; deal++)
            {
                Table table = new Table();
                // Rotates the hatter, so deal 0 goes to seat 1 and deal 4 to seat 2.
                int hatter = deal % 3 + 1;
                // Distribute gives the hatter 12 cards and the next two seats 10 each, and makes
                // the hatter both Buyer and Compass.
                table.Distribute(new TPack(), hatter);
                TPlayer buyer = table.Players[hatter];

                table.Trump = buyer.SelectTrump();
                bool payOffer = false;
                table.Mode.SetNumber(buyer.SelectMode(table.Mode, table.Trump, ref payOffer));
                // The trump card leaves the hand here. In a good mode it stays out while DropTalon
                // chooses and comes back afterwards; otherwise it returns before the choice.
                buyer.Hand.DropCard(table.Trump);

                TTalonCards talon = new TTalonCards();
                if (!table.Mode.IsGood) buyer.AddCard(table.Trump);
                buyer.DropTalon(ref talon);
                if (table.Mode.IsGood) buyer.Hand.AddCard(table.Trump);
                Assert.NotEqual(talon[1], talon[2]);
                for (int seat = 1; seat <= 3; seat++)
                    Assert.Equal(10, table.Players[seat].Hand.Count);

                // Thirty moves are ten tricks of three cards. Play passes Compass to the next seat
                // or to the trick's holder, so SelectCard and LegalMoves always look at the seat
                // due to play.
                for (int move = 1; move <= 30; move++)
                {
                    int card = table.SelectCard();
                    Assert.True(table.LegalMoves().IsLegal(card), "deal " + deal + ", move " + move + ": " + Global.GetCardSymbol(card));
                    table.Play(card);
                }

                // Each sharp counts 10 and the last trick 10 more, 90 in all. A sharp lying in the
                // talon never reaches a trick, so one talon sharp leaves 80.
                int talonSharps = (Global.IsSharp(talon[1]) ? 1 : 0) + (Global.IsSharp(talon[2]) ? 1 : 0);
                int points = table.Tricks.GetPoints(1) + table.Tricks.GetPoints(2) + table.Tricks.GetPoints(3);
                Assert.Equal(10, table.Tricks.Count);
                Assert.Equal(90 - 10 * talonSharps, points);
            }
        }

        /// <summary>
        /// A hundred in hearts where the buyer, on lead in the sixth trick, holds only trumps and
        /// the others hold none.
        /// </summary>
        [Fact]
        public void HundredBuyerLeadsWithOnlyTrumpsLeft()
        {
            int[] buyerCards = { C(1, 1), C(1, 2), C(1, 3), C(2, 8), C(2, 4), C(1, 4), C(1, 5), C(1, 6), C(1, 7), C(1, 8), C(3, 1), C(3, 2) };
            int[] secondCards = { C(4, 1), C(4, 3), C(4, 5), C(2, 1), C(2, 3), C(3, 3), C(3, 4), C(3, 5), C(4, 7), C(2, 6) };
            int[] thirdCards = { C(4, 2), C(4, 4), C(4, 6), C(2, 2), C(2, 5), C(3, 6), C(3, 7), C(3, 8), C(4, 8), C(2, 7) };
            // The slices at 0, 12 and 22 match the 12, 10 and 10 cards that Distribute hands out
            // from seat 1.
            int[] pack = new int[32];
            buyerCards.CopyTo(pack, 0);
            secondCards.CopyTo(pack, 12);
            thirdCards.CopyTo(pack, 22);

            Table table = new Table();
            table.Distribute(new TPack(pack), 1);
            table.Trump = C(1, 8);
            table.Mode.SetNumber(TGameMode.mtGood100no7);
            TTalon talon = new TTalon();
            talon.AddCard(C(3, 1));
            talon.AddCard(C(3, 2));
            table.Players[1].Hand.DropCard(C(3, 1));
            table.Players[1].Hand.DropCard(C(3, 2));
            table.Players[1].MarkTalon(talon);

            // Seat 1 leads trumps against suit-4 cards, then its suit-2 cards, and is expected to
            // win each trick and lead again.
            for (int trick = 0; trick < 5; trick++)
            {
                table.Play(buyerCards[trick]);
                table.Play(secondCards[trick]);
                table.Play(thirdCards[trick]);
                Assert.Equal(1, table.Compass);
            }

            // Seat 1 is left with C(1, 4) to C(1, 8), and the others hold no suit-1 card.
            int card = table.SelectCard();
            Assert.True(table.LegalMoves().IsLegal(card), Global.GetCardSymbol(card));
            Assert.Equal(1, Global.SuitI(card));
        }

        /// <summary>
        /// A buyer whose trumps hold no 4 or 8 and whose other cards are all 4s and 8s lays two
        /// trumps to the talon, as those are the only cards that may go.
        /// </summary>
        [Fact]
        public void BuyerLaysTrumpsWhenNothingElseMayGo()
        {
            // Less the trump C(1, 7), the buyer holds suit-1 values 1, 2, 3, 5 and 6 and values 4
            // and 8 of suits 2, 3 and 4; seat 3 gets C(1, 4) and C(1, 8).
            int[] pack = { C(1, 1), C(1, 2), C(1, 3), C(1, 5), C(1, 6), C(1, 7), C(2, 4), C(2, 8), C(3, 4), C(3, 8), C(4, 4), C(4, 8),
                C(2, 1), C(2, 2), C(2, 3), C(2, 5), C(2, 6), C(2, 7), C(3, 1), C(3, 2), C(3, 3), C(3, 5),
                C(3, 6), C(3, 7), C(4, 1), C(4, 2), C(4, 3), C(4, 5), C(4, 6), C(4, 7), C(1, 4), C(1, 8) };
            Table table = new Table();
            table.Distribute(new TPack(pack), 1);
            TPlayer buyer = table.Players[1];
            table.Trump = C(1, 7);
            bool payOffer = false;
            table.Mode.SetNumber(buyer.SelectMode(table.Mode, table.Trump, ref payOffer));
            Assert.True(table.Mode.IsGood);

            buyer.Hand.DropCard(table.Trump);
            TTalonCards talon = new TTalonCards();
            buyer.DropTalon(ref talon);
            for (int i = 1; i <= 2; i++)
            {
                Assert.Equal(1, Global.SuitI(talon[i]));
                Assert.False(Global.IsSharp(talon[i]));
            }
            Assert.NotEqual(talon[1], talon[2]);
        }

        private static int C(int suit, int value)
        {
            return Global.CardI(suit, value);
        }
    }
}
