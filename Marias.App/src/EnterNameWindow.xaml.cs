/*
 * Lets the user type a name and, on OK, stores a non-empty entry as the first player's name in the
 * application settings and saves them at once. OK and Cancel both close the window, and an empty
 * name changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Marias.App
{
	/// <summary>
	/// Interaction logic for EnterNameWindow.xaml
	/// </summary>
	public partial class EnterNameWindow : Window
	{
		public EnterNameWindow()
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.txtName.Text))
			{
				Properties.Settings.Default.Player1Name = this.txtName.Text;
				Properties.Settings.Default.Save();
			}

			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			// Puts the caret in the name box as soon as the layout loads, so the user can type
			// without clicking first.
			this.txtName.Focus();
		}
	}
}
