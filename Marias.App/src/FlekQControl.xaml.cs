/*
 * Asks the player which flek to announce during play. ShowHandlerDialog sets up its four buttons
 * and two checkboxes from the game mode and from which raises are allowed. It then shows the
 * control through DialogHelper and turns the pressed button's number into out flags. Each button
 * handler stores its number, 1 to 4, in the result field and asks DialogHelper to hide the
 * control. The checkbox states are read only after the dialog returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marias.Game;

namespace Marias.App
{
	public partial class FlekQControl : UserControl, IHandlerDialog, IScaledDialog
	{
		private bool _hideRequest = false;
		private int _result = 1;

		public FlekQControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Always reads false and ignores assignments, so this dialog never reports a pay offer.
		/// </summary>
		public bool PayOffer
		{
			get { return false; }
			set { }
		}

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

		/// <summary>
		/// Maps flek.Game to the caption of the combined button: 0 gives "Flek!", 1 "Re!", 2
		/// "Tutti!" and 3 "Boty!". Any other value, including negatives, gives "Výš!".
		/// </summary>
		string GetFlekName(TGameFlek flek)
		{
			switch (flek.Game)
			{
				case 0: return "Flek!";
				case 1: return "Re!";
				case 2: return "Tutti!";
				case 3: return "Boty!";
				default: return "Výš!";
			}
		}

		public int ShowHandlerDialog(UIElement parent, TGameMode mode, TGameFlek flek, bool gameQ, bool sevenQ,
			out bool aGame, out bool aSeven, out bool aAgainst7, out bool aAgainst100)
		{
			// Initialization
			this.btn2.IsEnabled = false;
			// Resets every control first, so no state from an earlier showing of this same control
			// carries over.
			this.btn3.IsEnabled = false;
			this.btn4.IsEnabled = false;
			this.cbx1.IsChecked = false;
			this.cbx2.IsChecked = false;
			this.cbx1.IsEnabled = false;
			this.cbx2.IsEnabled = false;

			// Game and seven buttons visible?
			if (!mode.G7 && !mode.A7)
			{
				// When neither side plays a seven, only btn2 is used, and it is enabled only when
				// gameQ is set.
				this.btn3.Visibility = Visibility.Hidden;
				this.btn4.Visibility = Visibility.Hidden;
				if (gameQ)
				{
					this.btn2.IsEnabled = true;
					this.btn2.Content = GetFlekName(flek);
				}
			}
			else
			{
				this.btn3.Visibility = Visibility.Visible;
				this.btn4.Visibility = Visibility.Visible;
				// The caption is "Na 100" if either side plays a hundred, otherwise "Na hru".
				if (mode.G100 || mode.A100) this.btn3.Content = "Na 100"; else this.btn3.Content = "Na hru"; 
				// btn2 covers game and seven together, so it needs both to be allowed. For
				// example, gameQ true and sevenQ false enables btn3 only.
				if (gameQ && sevenQ)
				{
					this.btn2.IsEnabled = true;
					this.btn2.Content = GetFlekName(flek);			// Both
				}				
				if (gameQ) this.btn3.IsEnabled = true;				// Game
				if (sevenQ) this.btn4.IsEnabled = true;				// Seven
			}

			// Checkboxes enabled?
			if (mode.IsGood && flek.Round == 1)
			{
				// Only in round 1 of a good game: cbx1 (aAgainst7) is offered when no seven is
				// played, and cbx2 (aAgainst100) when no hundred is played.
				if (!mode.G7 && !mode.A7) this.cbx1.IsEnabled = true;
				if (!mode.G100 && !mode.A100) this.cbx2.IsEnabled = true;
			}

			int result = DialogHelper.ShowHandlerDialog(parent, this, 400, 110);

			// Result
			aGame = false;
			aSeven = false;
			// Result 2 always sets aGame, and sets aSeven only if sevenQ. In the layout without a
			// seven, result 2 therefore means just the game. Result 1, or any other value, leaves
			// both flags false.
			switch (result)
			{
				case 2: aGame = true; if (sevenQ) aSeven = true; break;
				case 3: aGame = true; break;
				case 4: aSeven = true; break;
			}
			aAgainst7 = this.cbx1.IsChecked == true;
			aAgainst100 = this.cbx2.IsChecked == true;

			return result;
		}

		private void btn1_Click(object sender, RoutedEventArgs e)
		{
			this._result = 1;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btn2_Click(object sender, RoutedEventArgs e)
		{
			this._result = 2;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btn3_Click(object sender, RoutedEventArgs e)
		{
			this._result = 3;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btn4_Click(object sender, RoutedEventArgs e)
		{
			this._result = 4;
			DialogHelper.HideHandlerDialog(this);
		}
	}
}
