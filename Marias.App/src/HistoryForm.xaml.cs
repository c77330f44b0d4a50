/*
 * Keeps a plain-text log of a hand for the history dialog. The game reports hands, talon, trump,
 * tricks and laid-down cards through the IHistory methods, and each one appends lines to
 * txtHistory. ShowHandlerDialog displays the accumulated text until OK sets the result to 0. Init
 * empties the log; without it, entries keep piling up across hands.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marias.Game;

namespace Marias.App
{
	/// <summary>
	/// Interaction logic for HistoryForm.xaml
	/// </summary>
	public partial class HistoryForm : UserControl, IHandlerDialog, IHistory, IScaledDialog
	{
		private bool _hideRequest = false;
		private int _result = 1;

		public HistoryForm()
		{
			InitializeComponent();
		}

		// IHandlerDialog impl

		public bool HideRequest
		{
			get { return _hideRequest; }
			set { _hideRequest = value; }
		}

		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public ScaleTransform ScaleTransform
		{
			get { return this.grid.RenderTransform as ScaleTransform; }
		}

		public int ShowHandlerDialog(UIElement parent)
		{
			return DialogHelper.ShowHandlerDialog(parent, this, 380, 300);
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			this._result = 0;
			DialogHelper.HideHandlerDialog(this);
		}

		// IHistory impl

		public void Init()
		{
			this.txtHistory.Text = string.Empty;
		}

		/// <summary>
		/// Players 1 to 3 map to the three name settings. Any other number returns null, which
		/// string.Format prints as empty text.
		/// </summary>
		string GetName(int player)
		{
			string s = null;
			switch (player)
			{
				case 1: s = Properties.Settings.Default.Player1Name; break;
				case 2: s = Properties.Settings.Default.Player2Name; break;
				case 3: s = Properties.Settings.Default.Player3Name; break;				
			}
			return s;
		}

		void Log(string s)
		{
			this.txtHistory.Text += s + "\n";
		}

		public void LogHand(int position, int player, THand hand)
		{
			Log(string.Format("Pozice {0}: {1}", position, GetName(player)));

			string s = string.Empty;
			// hand.Cards is indexed from 1, so the loop runs from 1 to Count inclusive and joins
			// the symbols with single spaces.
			for (int i = 1; i <= hand.Count; i++)
			{
				if (s.Length > 0) s += " ";
				s += Global.GetCardSymbol(hand.Cards[i]);
			}
			Log(s);
		}

		public void LogHands(int buyer, TPlayers players)
		{
			// The buyer is logged as position 1, and Global.Next supplies the players for
			// positions 2 and 3.
			int p = buyer;
			for (int i = 1; i <= 3; i++)
			{
				this.LogHand(i, p, players[p].Hand);
				p = Global.Next(p);
			}
		}

		public void LogTrick(int number, TTrick trick)
		{
			// The parentheses name the holder of the first card and then trick.Holder.
			Log(string.Format("Zdvih {0}: {1}, {2}, {3} ({4} -> {5})",
				number,
				Global.GetCardSymbol(trick.Cards[1].Index),
				Global.GetCardSymbol(trick.Cards[2].Index),
				Global.GetCardSymbol(trick.Cards[3].Index),
				GetName(trick.Cards[1].Holder),
				GetName(trick.Holder)));
		}

		public void LogTalon(int player, TTalon talon)
		{
			// The trailing "\n" combines with Log's own newline, which leaves a blank line after
			// the talon entry.
			Log(string.Format("{0} shodil talon: {1}, {2}\n", GetName(player), Global.GetCardSymbol(talon.GetCard(1)), Global.GetCardSymbol(talon.GetCard(2))));
		}

		public void LogCascade(int player)
		{
			Log(string.Format("\n{0} vyložil karty", GetName(player)));
		}

		public void LogTrump(int player, int trump)
		{
			Log(string.Format("\n{0} zvolil trumf {1}\n", GetName(player), Global.GetCardSymbol(trump)));
		}
	}
}
