/*
 * A user control for one seat that shows the player's name, balance and current game label, each
 * written to a main label and a matching shadow label, plus a suit image when this seat is the
 * buyer of a trump game. PlayerIndex ties the box to a seat: LoadFromSettings uses it to pick the
 * saved name and balance, and ShowGame compares it with the buyer and the A7 and A100 buyers to
 * choose the Czech game name and decide whether a symbol appears. HideGame clears both the label
 * and the image. CardSymbols must be filled by the owner before ShowGame is asked to show a
 * symbol.
 */
#pragma warning disable 1591

namespace Marias.App
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Marias.Game;

    /// <summary>
    /// Interaction logic for PlayerBox.xaml
    /// </summary>
    public partial class PlayerBox : UserControl
    {
        /// <summary>
        /// Compared with buyer indices in ShowGame and GetGameName; LoadFromSettings only knows the
        /// values 1, 2 and 3.
        /// </summary>
        int playerIndex;

        int? suitIndex;

        /// <summary>
        /// Indexed by suit minus one, so suit 1 uses element 0.
        /// </summary>
        public ImageSource[] CardSymbols;

        public PlayerBox()
        {
            this.InitializeComponent();
            // Going through the Game setter clears the shadow label as well as the main one.
            this.Game = string.Empty;
        }

        public string Name
        {
            get 
            {
                // Reads only the main label; the shadow label holds the same text because the
                // setter writes both.
                return this.lblName.Content == null ? string.Empty : this.lblName.Content.ToString(); 
            }

            set 
            { 
                this.lblName.Content = value;
                this.lblNameShadow.Content = value;
            }
        }

        public decimal Balance
        {
            get
            {
                // The label holds text formatted with "N", so the value read back is rounded to
                // the culture's decimal digits, e.g. 12.345 is shown as "12.35" under en-US and
                // returns 12.35.
                return this.lblBalance.Content == null ? 0 : Convert.ToDecimal(this.lblBalance.Content);
            }

            set 
            {
                this.lblBalance.Content = value.ToString("N");
                this.lblBalanceShadow.Content = value.ToString("N");
            }
        }

        public string Game
        {
            get
            {
                return this.lblGame.Content == null ? string.Empty : this.lblGame.Content.ToString();
            }

            set
            {
                this.lblGame.Content = value;
                this.lblGameShadow.Content = value;
            }
        }

        public int? SuitIndex
        {
            get { return this.suitIndex; }
            set { this.suitIndex = value; }
        }

        public int PlayerIndex
        {
            get { return this.playerIndex; }
            set { this.playerIndex = value; }
        }

        internal void LoadFromSettings()
        {
            // Any other index leaves the name and balance as they were.
            switch (this.playerIndex)
            {
                case 1:                    
                    this.Name= Properties.Settings.Default.Player1Name;
                    this.Balance = Properties.Settings.Default.Player1Balance;
                    break;
                case 2:                    
                    this.Name = Properties.Settings.Default.Player2Name;
                    this.Balance = Properties.Settings.Default.Player2Balance;
                    break;
                case 3:                    
                    this.Name = Properties.Settings.Default.Player3Name;
                    this.Balance = Properties.Settings.Default.Player3Balance;
                    break;
            }
        }

        public void HideGame()
        {
            this.Game = string.Empty;
            this.imgSymbol.Source = null;
        }

        public void ShowGame(TGameMode gameMode, int buyerIndex, int? suitIndex)
        {
            this.Game = GetGameName(gameMode, buyerIndex);
            // SuitIndex is stored even when no symbol is drawn.
            this.SuitIndex = suitIndex;

            int? symIndex = null;

            // A symbol is shown only for these four trump modes and only on the buyer's box, so
            // suitIndex must have a value in that case or .Value throws.
            if (gameMode.Number == GameMode.gm100 || gameMode.Number == GameMode.gm7 || gameMode.Number == GameMode.gm107 || gameMode.Number == GameMode.gmGame)
            {
                if (buyerIndex == this.PlayerIndex)
                {
                    symIndex = suitIndex.Value;
                }
            }

            if (symIndex != null)
            {
                this.ShowCardSymbol(symIndex.Value);
            }
            else
            {
                this.imgSymbol.Source = null;
            }
        }

        private string GetGameName(TGameMode gameMode, int buyerIndex)
        {
            // The order of the checks decides the label: betl and durch first, then opposing bids
            // with the combined one before the single ones, then the buyer's 107, Kilo, Sedma and
            // plain game. For example a defender who is both A7Buyer and A100Buyer gets "Sto a
            // sedm proti", not "Sedma proti".
            if (gameMode.Betl && buyerIndex == this.PlayerIndex)
            {
                return "Betl";
            }

            if (gameMode.Durch && buyerIndex == this.PlayerIndex)
            {
                return "Durch";
            }

            // Sto a sedm proti
            if (gameMode.A100 && gameMode.A7 && (gameMode.A100Buyer == this.PlayerIndex) && (gameMode.A7Buyer == this.PlayerIndex))
            {
                return "Sto a sedm proti";
            }

            // Sedma proti
            if (gameMode.A7 && gameMode.A7Buyer == this.PlayerIndex)
            {
                return "Sedma proti";
            }

            // Sto proti
            if (gameMode.A100 && gameMode.A100Buyer == this.PlayerIndex)
            {
                return "Sto proti";
            }

            // 107
            if (gameMode.G100 && gameMode.G7 && buyerIndex == this.PlayerIndex)
            {
                return "107";
            }

            // Kilo
            if (gameMode.G100 && buyerIndex == this.PlayerIndex)
            {
                return "Kilo";
            }

            // Sedma
            if (gameMode.G7 && buyerIndex == this.PlayerIndex)
            {
                return "Sedma";
            }

            // Hra
            if (buyerIndex == this.PlayerIndex)
            {
                return "Hra";
            }

            // A defender with no opposing bid shows an empty label.
            return string.Empty;
        }

        private void ShowCardSymbol(int suitIndex)
        {
            // suitIndex must lie between 1 and the length of CardSymbols.
            this.imgSymbol.Source = this.CardSymbols[suitIndex - 1];
        }
    }
}
