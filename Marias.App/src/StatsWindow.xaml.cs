/*
 * Builds a statistics table for the three players when the window loads, reading player names from
 * the saved settings and figures from Game.Stats. Kind picks the title and which of PlayerStats'
 * tables fills the cells, so Game and Kind must be set before the window is shown. Each cell is a
 * Label placed in the XAML grid through AddCell.
 */
using System.Windows;
using System.Windows.Controls;
using Marias.Game;

namespace Marias.App
{
    /// <summary>
    /// Interaction logic for StatsWindow.xaml
    /// </summary>
    public partial class StatsWindow : Window
    {
        /// <summary>
        /// Row captions, indexed as BillControl.MakeReport indexes the statistics: contract number
        /// less one.
        /// </summary>
        private static readonly string[] gameNames = { "Hra", "Sedma", "Kilo", "Sto a sedm", "Betl", "Durch" };

        public StatsWindow()
        {
            InitializeComponent();
        }

        public TGame Game { get; set; }

        public StatsKind Kind { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            switch (Kind)
            {
                case StatsKind.Attack: Title = "Statistiky - útok"; break;
                case StatsKind.Defence: Title = "Statistiky - obrana"; break;
                case StatsKind.Money: Title = "Statistiky - peníze"; break;
            }

            string[] names = { Properties.Settings.Default.Player1Name, Properties.Settings.Default.Player2Name, Properties.Settings.Default.Player3Name };
            // Two header rows (player names, then the win/loss/total captions) come before the six
            // contract rows, giving 8 rows.
            for (int i = 0; i < 2 + gameNames.Length; i++)
                grid.RowDefinitions.Add(new RowDefinition());
            // One caption column plus three columns per player: 1 + 3 * 3 = 10 columns.
            for (int i = 0; i < 1 + 3 * names.Length; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());

            for (int row = 0; row < gameNames.Length; row++)
                AddCell(row + 2, 0, gameNames[row]);

            for (int player = 0; player < names.Length; player++)
            {
                // Each player's block starts after the caption column: player 0 at column 1,
                // player 1 at 4 and player 2 at 7.
                int column = 1 + 3 * player;
                // The name header spans its player's three figure columns.
                Grid.SetColumnSpan(AddCell(0, column, names[player]), 3);
                AddCell(1, column, "Výhry");
                AddCell(1, column + 1, "Prohry");
                AddCell(1, column + 2, "Celkem");

                PlayerStats stats = Game.Stats[player];
                for (int row = 0; row < gameNames.Length; row++)
                {
                    if (Kind == StatsKind.Money)
                    {
                        MoneyStatsItem item = stats.Money[row];
                        // The "N" format adds culture-specific group separators and two decimals
                        // by default, while the counts below use plain ToString.
                        AddCell(row + 2, column, item.Wins.ToString("N"));
                        AddCell(row + 2, column + 1, item.Losses.ToString("N"));
                        AddCell(row + 2, column + 2, item.Total.ToString("N"));
                    }
                    else
                    {
                        StatsItem item = Kind == StatsKind.Attack ? stats.Attack[row] : stats.Defence[row];
                        AddCell(row + 2, column, item.Wins.ToString());
                        AddCell(row + 2, column + 1, item.Losses.ToString());
                        AddCell(row + 2, column + 2, item.Total.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the label so the caller can set more grid properties on it, such as the column
        /// span of the name header.
        /// </summary>
        private Label AddCell(int row, int column, string text)
        {
            Label label = new Label();
            label.Content = text;
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            grid.Children.Add(label);
            return label;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
