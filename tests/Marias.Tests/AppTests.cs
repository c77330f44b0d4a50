/*
 * Tests that a saved hat and pack load back to the same hat and deal order, and that player
 * statistics survive a save and load under a culture with a different decimal separator.
 */
using System.Globalization;
using System.Threading;
using Marias.App;
using Marias.Game;
using Xunit;

namespace Marias.Tests
{
    public class AppTests
    {
        /// <summary>
        /// TGame.New saves the hat and the pack, and New(true) deals the same cards again.
        /// </summary>
        [Fact]
        public void LastGameIsDealtAgain()
        {
            TPack pack = new TPack();
            // Init only marks the pack full, and Shuffle(false) then rebuilds the order from
            // sorted by a hand-style shuffle.
            pack.Init();
            pack.Shuffle(false);
            string saved = GameSerializer.Serialize(2, pack);

            int hat;
            TPack replayed;
            GameSerializer.Deserialize(saved, out hat, out replayed);
            // Marks the loaded pack full without reshuffling, so both packs deal from slot 1
            // onward.
            replayed.Init();

            Assert.Equal(2, hat);
            for (int i = 1; i <= 32; i++)
                Assert.Equal(pack.DropCard(), replayed.DropCard());
        }

        [Fact]
        public void StatisticsAreSavedAndLoadedInAnyCulture()
        {
            Assert.Equal(0m, PlayerStats.LoadFromString(string.Empty).Money[5].Total);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Czech formatting writes decimals with a comma, so finding "12.5" shows the saved
                // text ignores the current culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
                PlayerStats stats = PlayerStats.LoadFromString(null);
                stats.Attack[2].Wins = 3;
                stats.Defence[4].Losses = 2;
                stats.Money[5].Wins = 12.5m;
                stats.Money[5].Losses = 0.25m;
                string saved = stats.SaveToString();
                Assert.Contains("12.5", saved);

                PlayerStats loaded = PlayerStats.LoadFromString(saved);
                Assert.Equal(3, loaded.Attack[2].Wins);
                Assert.Equal(2, loaded.Defence[4].Losses);
                // Total is wins minus losses here: 12.5 − 0.25 = 12.25.
                Assert.Equal(12.25m, loaded.Money[5].Total);
            }
            finally
            {
                // Restores the thread culture so later tests are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
