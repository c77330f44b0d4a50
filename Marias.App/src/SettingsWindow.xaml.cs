/*
 * Edits player names, game prices, shuffle parameters, the card pack and display options, which
 * live in two settings stores: the application's and the Marias.Game one. Window_Loaded copies
 * stored values into the controls. The shuffle radio buttons switch between fixed presets shown
 * read-only and editable custom values. btnOK_Click parses every field, writes and saves both
 * stores, then flags Desktop to rebuild its card engine. A parse failure shows its message and
 * keeps the window open, and a balance reset stays a flag until OK succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Marias.Game;
using System.Windows.Media.Effects;

namespace Marias.App
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {

        /// <summary>
        /// Set by the reset button and read only in btnOK_Click, so balances return to 100 only
        /// when OK succeeds; pressing reset and then Cancel changes nothing.
        /// </summary>
        bool resetAccounts = false;

        public SettingsWindow()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before OK is pressed, because btnOK_Click sets a flag on it after
        /// saving and catches only ParseException.
        /// </summary>
        public IDesktop Desktop { get; set; }

        private bool ValidateData() {
            return true;
        }

        /// <summary>
        /// Parses with the current culture's number format. On failure it throws ParseException
        /// with a message that begins with the label's content, so the message box names the field.
        /// With greaterThanZero, zero and negatives are rejected; without it, any parsable value
        /// passes, negatives included.
        /// </summary>
        private decimal ParseDecimal(string s, object name, bool greaterThanZero) {
            decimal d;
            if (!decimal.TryParse(s, out d)) {
                throw new ParseException(name + " musí být desetinné číslo");
            }

            if (greaterThanZero && d <= 0) {
                throw new ParseException(name + " musí být větší než nula");
            }

            return d;
        }

        /// <summary>
        /// Works like ParseDecimal but accepts only whole numbers within int range; "2.5" or an
        /// overflowing value fails TryParse and throws.
        /// </summary>
        private int ParseInt(string s, object name, bool greaterThanZero) {
            int n;
            if (!int.TryParse(s, out n)) {
                throw new ParseException(name + " musí být celé číslo");
            }

            if (greaterThanZero && n <= 0) {
                throw new ParseException(name + " musí být větší než nula");
            }

            return n;
        }
        
        private void btnOK_Click(object sender, RoutedEventArgs e) {
            if (!ValidateData())
                return;

            try {
                // Every value is parsed before any is stored, so after a ParseException the live
                // settings are as they were, and Cancel leaves them so.
                decimal priceBase = ParseDecimal(txtPriceBase.Text, lblPriceBase.Content, true);
                int price7 = ParseInt(txtPrice7.Text, lblPrice7.Content, true);
                int price100 = ParseInt(txtPrice100.Text, lblPrice100.Content, true);
                int priceBetl = ParseInt(txtPriceBetl.Text, lblPriceBetl.Content, true);
                int priceDurch = ParseInt(txtPriceDurch.Text, lblPriceDurch.Content, true);
                int priceQuiet7 = ParseInt(txtPriceQuiet7.Text, lblPriceQuiet7.Content, true);

                // Mode codes are stored as ints and read back by Window_Loaded as 0
                // shuffle-and-cut, 1 cut only, and anything else custom, so a state with no radio
                // button checked is saved as custom.
                int shuffleMode;
                if (rbtShuffleAndCut.IsChecked == true)
                    shuffleMode = 0;
                else if (rbtCutOnly.IsChecked == true)
                    shuffleMode = 1;
                else
                    shuffleMode = 2;

                // Count and the throw limits must be positive only in custom mode, because the
                // cut-only preset puts 0 in them and would otherwise be rejected. Cuts must be
                // positive in every mode, and both presets set it to 1.
                bool customShuffle = shuffleMode == 2;
                int shuffleCount = ParseInt(txtShuffleCount.Text, lblShuffleCount.Content, customShuffle);
                int shuffleCuts = ParseInt(txtShuffleCuts.Text, lblShuffleCuts.Content, true);
                int shuffleMinThrow = ParseInt(txtShuffleMinThrow.Text, lblShuffleMinThrow.Content, customShuffle);
                int shuffleMaxThrow = ParseInt(txtShuffleMaxThrow.Text, lblShuffleMaxThrow.Content, customShuffle);

                // Names are stored exactly as typed, empty text included, with no parsing.
                Properties.Settings.Default.Player1Name = txtName1.Text;
                Properties.Settings.Default.Player2Name = txtName2.Text;
                Properties.Settings.Default.Player3Name = txtName3.Text;
                if (resetAccounts) {
                    Properties.Settings.Default.Player1Balance = 100;
                    Properties.Settings.Default.Player2Balance = 100;
                    Properties.Settings.Default.Player3Balance = 100;
                }


                Properties.Settings.Default.PriceBase = priceBase;
                Properties.Settings.Default.Price7 = price7;
                Properties.Settings.Default.Price100 = price100;
                Properties.Settings.Default.PriceBetl = priceBetl;
                Properties.Settings.Default.PriceDurch = priceDurch;
                Properties.Settings.Default.PriceQuiet7 = priceQuiet7;
                Properties.Settings.Default.Play7WithFlek = cbxPlay7WithFlek.IsChecked == true;
                Properties.Settings.Default.SortHands = cbxSortHands.IsChecked == true;
                Properties.Settings.Default.ShuffleMode = shuffleMode;
                Properties.Settings.Default.ShuffleCount = shuffleCount;
                Properties.Settings.Default.ShuffleCuts = shuffleCuts;
                Properties.Settings.Default.ShuffleMinThrow = shuffleMinThrow;
                Properties.Settings.Default.ShuffleMaxThrow = shuffleMaxThrow;
                // Rotation belongs to the Game project's settings, so both stores are saved below.
                Game.Properties.Settings.Default.EnableRotation = chbRotation.IsChecked == true;
                // The second pack is stored as 1 and anything else as 0; Window_Loaded maps 1 back
                // to the second button and every other value to the first.
                Properties.Settings.Default.CardPack = rbtCardPack2.IsChecked == true ? 1 : 0;
                           
                Properties.Settings.Default.Save();
                Game.Properties.Settings.Default.Save();

                // Set only after both saves complete, so the desktop rebuilds its card engine from
                // the new shuffle and pack settings.
                Desktop.NeedsToRecreateCardEngine = true;
            }
            catch (ParseException ex) {
                MessageBox.Show(ex.Message);
                return;
            }

            // Reached only when no ParseException occurred, because the catch returns early and
            // leaves the window open for correction.
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void btnResetBalances_Click(object sender, RoutedEventArgs e) {
            resetAccounts = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            txtName1.Text = Properties.Settings.Default.Player1Name;
            txtName2.Text = Properties.Settings.Default.Player2Name;
            txtName3.Text = Properties.Settings.Default.Player3Name;

            // Format "N" adds group separators and two decimals in the current culture, so 1234.5
            // shows as 1,234.50 in en-US. decimal.TryParse in ParseDecimal accepts those
            // separators, so the text parses back.
            txtPriceBase.Text = Properties.Settings.Default.PriceBase.ToString("N");
            txtPrice7.Text = Properties.Settings.Default.Price7.ToString();
            txtPrice100.Text = Properties.Settings.Default.Price100.ToString();
            txtPriceBetl.Text = Properties.Settings.Default.PriceBetl.ToString();
            txtPriceDurch.Text = Properties.Settings.Default.PriceDurch.ToString();
            txtPriceQuiet7.Text = Properties.Settings.Default.PriceQuiet7.ToString();
            cbxPlay7WithFlek.IsChecked = Properties.Settings.Default.Play7WithFlek;
            cbxSortHands.IsChecked = Properties.Settings.Default.SortHands;            

            // In the two preset modes the stored counts are ignored and the fixed preset values
            // are shown, so only custom mode displays what was saved.
            if (Properties.Settings.Default.ShuffleMode == 0) {
                rbtShuffleAndCut.IsChecked = true;
                SetShuffle(3, 1, 2, 12);
                SetShuffleReadOnly(true);
            }
            else if (Properties.Settings.Default.ShuffleMode == 1) {
                rbtCutOnly.IsChecked = true;
                SetShuffle(0, 1, 0, 0);
                SetShuffleReadOnly(true);
            }
            else {
                rbtCustomShuffle.IsChecked = true;
                SetShuffle(Properties.Settings.Default.ShuffleCount, 
                    Properties.Settings.Default.ShuffleCuts, 
                    Properties.Settings.Default.ShuffleMinThrow, 
                    Properties.Settings.Default.ShuffleMaxThrow);
                SetShuffleReadOnly(false);
            }

            chbRotation.IsChecked = Game.Properties.Settings.Default.EnableRotation;

            if (Marias.App.Properties.Settings.Default.CardPack == 1) {
                rbtCardPack2.IsChecked = true;
            }
            else {
                rbtCardPack1.IsChecked = true;
            }
        }

        private void rbtShuffleAndCut_Checked(object sender, RoutedEventArgs e) {
            SetShuffle(3, 1, 2, 12);
            SetShuffleReadOnly(true);
        }

        private void rbtCutOnly_Checked(object sender, RoutedEventArgs e) {
            SetShuffle(0, 1, 0, 0);
            SetShuffleReadOnly(true);
        }

        /// <summary>
        /// Only unlocks the fields and keeps the values already showing, so switching from a preset
        /// starts the custom values from that preset.
        /// </summary>
        private void rbtCustomShuffle_Checked(object sender, RoutedEventArgs e) {
            SetShuffleReadOnly(false);
        }

        /// <summary>
        /// Fills the four shuffle boxes that btnOK_Click parses as count, cuts, minimum throw and
        /// maximum throw.
        /// </summary>
        private void SetShuffle(int count, int cuts, int minThrow, int maxThrow) {
            txtShuffleCount.Text = count.ToString();
            txtShuffleCuts.Text = cuts.ToString();
            txtShuffleMinThrow.Text = minThrow.ToString();
            txtShuffleMaxThrow.Text = maxThrow.ToString();
        }

        private void SetShuffleReadOnly(bool readOnly) {
            txtShuffleCount.IsReadOnly = readOnly;
            txtShuffleCuts.IsReadOnly = readOnly;
            txtShuffleMinThrow.IsReadOnly = readOnly;
            txtShuffleMaxThrow.IsReadOnly = readOnly;
        }
    }

    /// <summary>
    /// Thrown only by the parse helpers; btnOK_Click catches it to show the message instead of
    /// saving.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string message)
            : base(message)
        {
        }

    }

}
