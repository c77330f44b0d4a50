/*
 * Asks the player how to answer the current contract with three buttons, good (1), flek (2) and
 * bad (3), and returns the chosen number. ShowHandlerDialog enables flek only when qg is true and
 * bad only for a betl in flek round 1. It also returns the choice through fg (flek) and durch
 * (bad). Each button stores its number in Result and hides the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marias.Game;

namespace Marias.App
{
	/// <summary>
	/// Interaction logic for FlekBadQControl.xaml
	/// </summary>
	public partial class FlekBadQControl : UserControl, IHandlerDialog, IScaledDialog
	{
		private bool _hideRequest = false;
		public bool HideRequest
		{
			get { return _hideRequest; }
			set { _hideRequest = value; }
		}
		
		private int _result = 0;
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}
		
		public ScaleTransform ScaleTransform
		{
			get { return grid.RenderTransform as ScaleTransform; }
		}
		
		public FlekBadQControl()
		{
			this.InitializeComponent();
		}
		
		public int ShowHandlerDialog(UIElement parent, TGameMode mode, TGameFlek flek, bool qg, out bool fg, out bool durch)
		{
			// Buttons are enabled again on every call, so the state from a previous showing does
			// not carry over.
			btnFlek.IsEnabled = qg;
			btnBad.IsEnabled = mode.Betl && flek.Round == 1;
			
			int n = DialogHelper.ShowHandlerDialog(parent, this, 360, 80);
			fg = n == 2;
			durch = n == 3;
			return n;
		}

		private void btnGood_Click(object sender, RoutedEventArgs e)
		{
			_result = 1;
			DialogHelper.HideHandlerDialog(this);
		}
		
		private void btnFlek_Click(object sender, RoutedEventArgs e)
		{
			_result = 2;
			DialogHelper.HideHandlerDialog(this);
		}
		
		private void btnBad_Click(object sender, RoutedEventArgs e)
		{
			_result = 3;
			DialogHelper.HideHandlerDialog(this);
		}
	}
}
