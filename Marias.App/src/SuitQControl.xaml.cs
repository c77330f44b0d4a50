/*
 * A two-button question dialog shown through DialogHelper. ShowHandlerDialog passes this control
 * with fixed size arguments and returns DialogHelper's int, and each button stores its answer in
 * Result before asking DialogHelper to hide the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Media;
using Marias.Game;

namespace Marias.App
{
    /// <summary>
    /// Interaction logic for SuitQControl.xaml
    /// </summary>
    public partial class SuitQControl : UserControl, IHandlerDialog, IScaledDialog
    {
        public SuitQControl()
        {
            InitializeComponent();
        }
		
		#region IHandlerDialog Members

		bool _hideRequest;
		public bool HideRequest 
		{
			get 
			{
				return _hideRequest;
			}
			set 
			{
				_hideRequest = value;
			}
		}

		int _result;
		public int Result 
		{
			get
			{
				return _result;
			}
			set 
			{
				_result = value;
			}
		}

        double _scale;
        public double Scale 
        {
            get 
            {
                return _scale;
            }
            set 
            {
                _scale = value;
            }
        }

		/// <summary>
		/// Returns null when the grid's RenderTransform is not a ScaleTransform, so callers must
		/// check it before use.
		/// </summary>
		public ScaleTransform ScaleTransform 
		{
			get
			{
				return grid.RenderTransform as ScaleTransform;
			}
		}

        public int ShowHandlerDialog(UIElement parent) {
            return DialogHelper.ShowHandlerDialog(parent, this, 260, 80);
        }

        #endregion

		/// <summary>
		/// The good answer is 0 and the bad answer is 1, written to the field before DialogHelper
		/// hides the control.
		/// </summary>
		private void btnGood_Click(object sender, RoutedEventArgs e) 
		{
			_result = 0;
            DialogHelper.HideHandlerDialog(this);
		}

        private void btnBad_Click(object sender, RoutedEventArgs e) 
        {
            _result = 1;
            DialogHelper.HideHandlerDialog(this);
        }
    }
}
