/*
 * Asks the player to choose a game type and returns 1 to 4 for plain game, seven, hundred, or
 * hundred and seven. A separate pay-offer button returns 1 with PayOffer set. Every button stores
 * its result and asks DialogHelper to hide the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marias.Game;

namespace Marias.App
{
	public partial class GoodQControl : UserControl, IHandlerDialog, IScaledDialog
	{
		private bool _hideRequest = false;
		private int _result = 1;
		private bool _payOffer = false;

		public GoodQControl()
		{
			InitializeComponent();
		}

		public bool PayOffer
		{
			get { return _payOffer; }
			set { _payOffer = value; }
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

		public int ShowHandlerDialog(UIElement parent)
		{
			// Cleared before each showing so that a pay offer from an earlier showing is not
			// reported again. Callers read PayOffer after this returns.
			PayOffer = false;
			return DialogHelper.ShowHandlerDialog(parent, this, 400, 80);
		}

		private void btnGame_Click(object sender, RoutedEventArgs e)
		{
			this._result = 1;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btnGame7_Click(object sender, RoutedEventArgs e)
		{
			this._result = 2;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btnGame100_Click(object sender, RoutedEventArgs e)
		{
			this._result = 3;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btnGame107_Click(object sender, RoutedEventArgs e)
		{
			this._result = 4;
			DialogHelper.HideHandlerDialog(this);
		}

		private void btnPayOffer_Click(object sender, RoutedEventArgs e)
		{
			// Gives the same result as btnGame, so callers must check PayOffer to tell the two
			// apart.
			this._result = 1;
			this._payOffer = true;
			DialogHelper.HideHandlerDialog(this);
		}
	}
}
