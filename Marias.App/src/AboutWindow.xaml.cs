namespace Marias.App {
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
  /// <summary>
  /// Logika pro AboutWindow.xaml
  /// </summary>
  public partial class AboutWindow : Window {
    /// <summary>
    /// Zobrazi okno 'O programu'
    /// </summary>
    public AboutWindow() {
      this.InitializeComponent();
       // Must follow InitializeComponent, which creates lblVersion; the XAML gives this label no
       // text.
       lblVersion.Content = "Verze 3.4.0.0";
    }

     // Uzavre okno pri kliknuti na tlacitko 'OK'
    private void button1_Click(object sender, RoutedEventArgs e) {
      Close();
    }

    // Otevre internetovou adresu hry v prohlizeci
    void Label_MouseDown(object sender, MouseButtonEventArgs e) {
      Process.Start(new ProcessStartInfo("http://marias-game.example"));
      // Stops the MouseDown from bubbling further up the tree.
      e.Handled = true;
    }
  }
}
