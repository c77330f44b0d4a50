/*
 * A user control that asks the player to choose between the gmBetl and gmDurch game modes and
 * reports the choice as an int in Result. ShowHandlerDialog passes the control to
 * DialogHelper.ShowHandlerDialog and returns that call's value. Each button handler stores its
 * mode in _result and then calls DialogHelper.HideHandlerDialog. The ScaleTransform property is
 * null unless the grid's RenderTransform is a ScaleTransform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marias.Game;


namespace Marias.App
{
    /// <summary>
    /// Interaction logic for BadQControl.xaml
    /// </summary>
    public partial class BadQControl : UserControl, IHandlerDialog, IScaledDialog
    {
        #region Private fields
        private bool _hideRequest;
        private int _result;
        #endregion

        #region Constructors
        public BadQControl()
        {
            InitializeComponent();

        }
        #endregion

        #region IHandlerDialog implementation
        /// <summary>
        /// This class only stores HideRequest and never reads it itself.
        /// </summary>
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
        #endregion

        #region IScaledDialog implementation
        public ScaleTransform ScaleTransform
        {
            get { return grid.RenderTransform as ScaleTransform; }
        }
        #endregion

        public int ShowHandlerDialog(UIElement parent)
        {
            return DialogHelper.ShowHandlerDialog(parent, this, 260, 80);
        }

        #region Event handlers
        private void btnBetl_Click(object sender, RoutedEventArgs e)
        {
            // Result is set before hiding, so it is in place when the dialog closes.
            _result = GameMode.gmBetl;
            DialogHelper.HideHandlerDialog(this);
        }

        private void btnDurch_Click(object sender, RoutedEventArgs e)
        {
            _result = GameMode.gmDurch;
            DialogHelper.HideHandlerDialog(this);
        }
        #endregion

    }
}
