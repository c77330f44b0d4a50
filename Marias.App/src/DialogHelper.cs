/*
 * Shows a game dialog as a blocking overlay. The dialog is scaled by the dialogs-scale setting and
 * placed above hand box 1, and its parent is disabled. The dispatcher is then pumped until
 * HideHandlerDialog sets HideRequest, and the dialog's Result is returned.
 */
namespace Marias.App
{
  using Marias.Game;
  using System.Threading;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Threading;
  using System.Timers;

  class DialogHelper
  {
    public static void SetPosition(UserControl dialog, int width, int height)
    {
      // The horizontal center of hand box 1, minus half the dialog width, gives a centered left
      // edge. For example, box X 100 and Width 200 with dialog width 300 gives 200 - 150 = 50.
      double X = Boxes.CurrentSettings.HandBoxes[1].X + Boxes.CurrentSettings.HandBoxes[1].Width / 2;
      X -= (width / 2);
      dialog.SetValue(Canvas.LeftProperty, X);
      // The dialog's bottom edge sits 20 units above the box top.
      dialog.SetValue(Canvas.TopProperty, Boxes.CurrentSettings.HandBoxes[1].Y - height - 20);
    }

    public static int ShowHandlerDialog(UIElement parent, IHandlerDialog dialog, int width, int height)
    {
      // Sizes are scaled before positioning so centering uses the rendered size; for example, 200
      // at scale 1.5 becomes 300.
      width = ((int)(width * Boxes.CurrentSettings.DialogsScale));
      height = ((int)(height * Boxes.CurrentSettings.DialogsScale));
      var sTrans = dialog as IScaledDialog;
      sTrans.ScaleTransform.ScaleX = Boxes.CurrentSettings.DialogsScale;
      sTrans.ScaleTransform.ScaleY = Boxes.CurrentSettings.DialogsScale;
      DialogHelper.SetPosition(dialog as UserControl, width, height);
      (dialog as UserControl).Visibility = System.Windows.Visibility.Visible;
      parent.IsEnabled = false;
      dialog.HideRequest = false;

      var control = dialog as UserControl;
      // Each pass runs an empty Background-priority Invoke so pending higher-priority UI work is
      // processed, then sleeps 20 ms. The loop also exits if the dispatcher shuts down.
      while (!dialog.HideRequest)
      {
        if (control.Dispatcher.HasShutdownStarted || control.Dispatcher.HasShutdownFinished)
          break;
        control.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        System.Threading.Thread.Sleep(20);
      }
      parent.IsEnabled = true;
      return dialog.Result;
    }
    public static void HideHandlerDialog(IHandlerDialog dialog)
    {
      // Setting this flag ends the wait loop in ShowHandlerDialog on its next pass.
      dialog.HideRequest = true;
      (dialog as UserControl).Visibility = System.Windows.Visibility.Hidden;
    }
  }
}
