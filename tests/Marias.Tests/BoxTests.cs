using Marias.Game;
using Xunit;

namespace Marias.Tests
{
    public class BoxTests
    {
        /// <summary>
        /// A hand box counts its cards from 1 and lays out a single card, such as the last one
        /// left, where its row starts.
        /// </summary>
        [Fact]
        public void HandBoxLaysOutItsCards()
        {
            Boxes.Init(WindowSize.Small);
            THandBox box = new THandBox(2);
            box.AddCard(5);
            box.AddCard(9);
            Assert.Equal(5, box.GetCards(1).Card);
            Assert.Equal(9, box.GetCards(2).Card);

            box.Init();
            box.AddCard(7);
            box.UpdateCards();
            Assert.Equal(box.X, box.GetCards(1).X);
            Assert.Equal(box.Y, box.GetCards(1).Y);
        }
    }
}
