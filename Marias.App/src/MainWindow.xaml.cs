/*
 * Builds the main game window and serves as the IDesktop that TGame drives. The constructor sets
 * up the canvas transform and felt background, sizes the window from the screen, creates the
 * CardEngine, creates the game, and then wires sounds, player boxes and the F4 cascade command.
 * CreateCardEngine reads Boxes.CurrentSettings, so it runs only after InitWindowSize has called
 * Boxes.Init. Menu handlers choose their action by comparing e.Source with the menu items.
 * Settings carry state across runs: the sound flag is saved whenever it changes, and player stats
 * are saved when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Marias.Game;
using Marias.App.Properties;
using CardDraw;
using System.Windows.Threading;
using Marias.App.Utils;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace Marias.App
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IDesktop
    {
        #region Private fields
        private CardEngine engine;
        private TGame game;
        #endregion

        #region Constructors
        public MainWindow()
        {
            // If any startup step throws, including a FindResource for a missing image, the user
            // sees the exception message and the process ends with exit code 1.
            try
            {
                InitializeComponent();
                Title = "Mariáš 3.4";
                WindowStartupLocation = WindowStartupLocation.CenterScreen;

                // Hidden, unlike Collapsed, keeps the item's layout space in the menu.
                mniRepeatLastGame.Visibility = MariasConfig.AllowReplayLastGame ? Visibility.Visible : Visibility.Hidden; 

                // canvas1 starts with an identity scale and is also the surface that
                // CreateCardEngine gives to the CardEngine.
                ScaleTransform sc = new ScaleTransform(1.0, 1.0);
                canvas1.RenderTransform = sc;

                ImageBrush br = new ImageBrush();
                br.ImageSource = (ImageSource)FindResource("felt_green.jpg");
                br.Stretch = Stretch.Fill;
                grid1.Background = br;

                //check size of display
                InitWindowSize();

                //initialize card engine
                engine = CreateCardEngine();

                //create Maria game
                game = new TGame(engine, this);
                // The game receives the three sound streams from GetWaves and starts muted or not
                // according to the saved SoundEnabled flag.
                game.Waves.Waves = GetWaves();
                game.Waves.Enabled = Settings.Default.SoundEnabled;

                MariasDialogs.MainWindow = this;

                //init bill
                billForm.Waves = game.Waves;

                //load names, stats and icons into player boxes
                LoadPlayerBoxesFromSettings();

                //create cascade command
                RoutedCommand cascadeCommand = new RoutedCommand();
                // F4 with no modifier runs cascadeHandler, which is the same Cascade path as the
                // mniCascade menu item.
                cascadeCommand.InputGestures.Add(new KeyGesture(Key.F4, ModifierKeys.None));
                CommandBindings.Add(new CommandBinding(cascadeCommand, cascadeHandler));

                //player icons
                ImageSource[] cardSymbols = new ImageSource[]
                {
                    (ImageSource)FindResource("srdce.png"),
                    (ImageSource)FindResource("kule.png"),
                    (ImageSource)FindResource("listy.png"),
                    (ImageSource)FindResource("zaludy.png"),
                };
                // All three player boxes share the same four-image array instance.
                playerBox1.CardSymbols = cardSymbols;
                playerBox2.CardSymbols = cardSymbols;
                playerBox3.CardSymbols = cardSymbols;

            }
            catch (Exception e)
            {
                // Environment.Exit ends the process at once, so no half-built window is ever
                // shown.
                MessageBox.Show("Chyba při inicializaci programu. Program bude ukončen. Hlášení: \n\n" + e.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(1);
            }
        }
        #endregion

        /// <summary>
        /// Chooses Large only when the screen's device bounds are at least 1500 wide and 1000 high:
        /// 1920x1080 gives Large, 1600x900 gives Small because its height is under 1000, and
        /// 1366x768 gives Small. Only Large moves and resizes controls; Small keeps the XAML
        /// layout.
        /// </summary>
        private void InitWindowSize()
        {
            WpfScreen scr = WpfScreen.GetScreenFrom(this);
            Rect rc = scr.DeviceBounds;

            WindowSize ws = rc.Height >= 1000.0 && rc.Width >= 1500.0 ? WindowSize.Large : WindowSize.Small;
            Boxes.Init(ws);

            Width = Boxes.CurrentSettings.WindowWidth;
            Height = Boxes.CurrentSettings.WindowHeight;

            if (Boxes.CurrentSettings.WindowSize == WindowSize.Large)
            {
                // Places the bottom player box 110 above the window's bottom edge, and the right
                // box 30 in from the right edge.
                playerBox1.SetValue(Canvas.TopProperty, Height - 110.0);
                playerBox3.SetValue(Canvas.LeftProperty, Width - playerBox3.Width - 30);

                // Places bubble 1 50 in from the right and above the card row. With a bubble
                // height of h, top is Height minus CARD_HEIGHT minus h minus 120. Its caption sits
                // 10 to the right of the bubble and 10 above it.
                double left = Width - bubbleImage1.Width - 50.0;
                double top = Height - Boxes.CurrentSettings.CARD_HEIGHT - bubbleImage1.Height - 120;

                bubbleImage1.SetValue(Canvas.LeftProperty, left);
                bubbleImage1.SetValue(Canvas.TopProperty, top);
                bubbleCaption1.SetValue(Canvas.LeftProperty, left+10);
                bubbleCaption1.SetValue(Canvas.TopProperty,  top - 10.0);

                //upper-right bubble
                left = Width - bubbleImage3.Width - 50.0;  

                // Bubble 3 uses the same right margin as bubble 1, and its caption has the same 10
                // offset. Its top is set below, together with bubble 2.
                bubbleImage3.SetValue(Canvas.LeftProperty, left);
                bubbleCaption3.SetValue(Canvas.LeftProperty, left + 10.0);


                bubbleImage2.SetValue(Canvas.TopProperty, 152.0);
                bubbleImage3.SetValue(Canvas.TopProperty, 152.0);
                bubbleCaption2.SetValue(Canvas.TopProperty, 160.0);
                bubbleCaption3.SetValue(Canvas.TopProperty, 160.0);

                // In Large mode the three game buttons grow to 116 by 38 with a 16-point font.
                trumpButton.Width = 116.0;
                trumpButton.Height = 38.0;
                trumpButton.FontSize = 16.0;
                talonButton.Width = 116.0;
                talonButton.Height = 38.0;
                talonButton.FontSize = 16.0;
                badButton.Width = 116.0;
                badButton.Height = 38.0;
                badButton.FontSize = 16.0;

            }
        }

        //properties for IDesktop
        public Button TrumpButton { get { return trumpButton; } }
        public Button TalonButton { get { return talonButton; } }
        public Button BadButton { get { return badButton; } }

        public Image BubbleImage1 { get { return bubbleImage1; } }
        public Image BubbleImage2 { get { return bubbleImage2; } }
        public Image BubbleImage3 { get { return bubbleImage3; } }

        public Label BubbleLabel1 { get { return bubbleCaption1; } }
        public Label BubbleLabel2 { get { return bubbleCaption2; } }
        public Label BubbleLabel3 { get { return bubbleCaption3; } }

        /// <summary>
        /// historyForm is also one of the dialogs that HideDialogs closes.
        /// </summary>
        public IHistory History { get { return historyForm; } }

        private void LoadPlayerBoxesFromSettings()
        {
            playerBox1.LoadFromSettings();
            playerBox2.LoadFromSettings();
            playerBox3.LoadFromSettings();
        }

        private Dictionary<WaveType, Stream> GetWaves()
        {
            Dictionary<WaveType, Stream> res = new Dictionary<WaveType, Stream>();
            // Flek and call sounds use the same resource, flek.
            res.Add(WaveType.wtFlek, Properties.Resources.flek);
            res.Add(WaveType.wtKarta, Properties.Resources.karta2);
            res.Add(WaveType.wtHlaska, Properties.Resources.flek);
            return res;
        }

        #region Menu handlers
        /// <summary>
        /// Each item matches only its own branch, so at most one action runs per click. A new game
        /// first hides any open handler dialogs.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniGame)
            {
                HideDialogs();
              	game.New(false);
            }
            if (e.Source == mniCascade)
            {
                Cascade();
            }
            if (e.Source == mniExit)
                Close();
            if(e.Source == mniRepeatLastGame)
            {
                game.New(true);
            }
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniStatsAttack)
            {
                ShowStats(StatsKind.Attack);
            }
            if (e.Source == mniStatsDefence)
            {
                ShowStats(StatsKind.Defence);
            }
            if (e.Source == mniStatsMoney)
            {
                ShowStats(StatsKind.Money);
            }
        }

        /// <summary>
        /// Face images are looked up by name as CardPack, then "-large" in Large mode, then "-" and
        /// the index 0 to 31. For example, a pack whose ToString is P, in Large mode, at index 5
        /// gives "P-large-5.png". A missing resource makes FindResource throw.
        /// </summary>
        private CardEngine CreateCardEngine()
        {
            //create card engine
            CardEngineSetup s = new CardEngineSetup();
            s.CardWidth = Boxes.CurrentSettings.CARD_WIDTH;
            s.CardHeight = Boxes.CurrentSettings.CARD_HEIGHT;
            s.CardRadius = Boxes.CurrentSettings.CARD_RADIUS;
            s.CardCount = 32;
            s.FocusHighlight = Boxes.CurrentSettings.FocusHighlight;

            s.CardBackImages = new ImageSource[1] { (ImageSource)FindResource(Boxes.CurrentSettings.WindowSize == WindowSize.Small ? "standard.png" : "standard_large.png") };
            List<ImageSource> faceImages = new List<ImageSource>();
            for (int i = 0; i < 32; i++)
            {
                string resourceName = Settings.Default.CardPack.ToString() + (Boxes.CurrentSettings.WindowSize == WindowSize.Large?"-large":String.Empty) +"-"  + i.ToString() + ".png";
                faceImages.Add((ImageSource)FindResource(resourceName));
            }

            s.CardFaceImages = faceImages.ToArray();
            s.FeltImages = new ImageSource[1] { (ImageSource)FindResource("felt_green.jpg") };

            // The error highlight is reddish and fades in over 100 ms and out over 2 s. The hint
            // highlight is light blue with the same timing. The focus highlight appears at once,
            // fades out over 100 ms, and also sets fill and border colors.
            s.ErrorHighlightStyle = new CardHighlightStyle();
            s.ErrorHighlightStyle.FadeIn = TimeSpan.FromMilliseconds(100.0);
            s.ErrorHighlightStyle.FadeOut = TimeSpan.FromSeconds(2);
            s.ErrorHighlightStyle.InnerColor = Color.FromArgb(200, 255, 100, 100);
            s.ErrorHighlightStyle.OuterColor = Colors.Transparent;
            s.ErrorHighlightStyle.InnerColorPosition = 0.4;
            s.ErrorHighlightStyle.Radius = 20;
            s.ErrorHighlightStyle.Width = 15;

            s.HintHighlightStyle = new CardHighlightStyle();
            s.HintHighlightStyle.FadeIn = TimeSpan.FromMilliseconds(100);
            s.HintHighlightStyle.FadeOut = TimeSpan.FromSeconds(2);
            s.HintHighlightStyle.InnerColor = Color.FromArgb(255, 169, 218, 255);
            s.HintHighlightStyle.OuterColor = Colors.Transparent;
            s.HintHighlightStyle.InnerColorPosition = 0.15;
            s.HintHighlightStyle.Radius = 20;
            s.HintHighlightStyle.Width = 15;

            s.FocusHighlightStyle = new CardHighlightStyle();
            s.FocusHighlightStyle.FadeIn = TimeSpan.FromMilliseconds(0);
            s.FocusHighlightStyle.FadeOut = TimeSpan.FromMilliseconds(100);
            s.FocusHighlightStyle.InnerColor = Color.FromArgb(255, 255, 255, 190);
            s.FocusHighlightStyle.OuterColor = Colors.Transparent;
            s.FocusHighlightStyle.InnerColorPosition = 0.5;
            s.FocusHighlightStyle.FillColor = Color.FromArgb(5, 255, 255, 190);
            s.FocusHighlightStyle.BorderColor = Color.FromArgb(200, 40, 40, 20);
            s.FocusHighlightStyle.Radius = 12;
            s.FocusHighlightStyle.Width = 6;


            // The engine draws onto canvas1, so the scale transform set in the constructor applies
            // to every card.
            return new CardEngine(canvas1, s);
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniSettings)
            {
                // The dialog is modal. Once it closes, the player boxes are reloaded so that any
                // changed names or settings show.
                SettingsWindow window = new SettingsWindow();
                window.Desktop = this;
                window.ShowDialog();
                LoadPlayerBoxesFromSettings();
            }
        }

        /// <summary>
        /// Opens a modal StatsWindow for the current game, showing the requested kind of
        /// statistics.
        /// </summary>
        private void ShowStats(StatsKind kind)
        {
            StatsWindow window = new StatsWindow();
            window.Game = game;
            window.Kind = kind;
            window.ShowDialog();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniAbout)
            {
                AboutWindow aw = new AboutWindow();
                aw.ShowDialog();
            }

            if(e.Source == mniHelp)
            {
				// Builds the help path as Help\Napoveda.html next to the executing assembly.
				// Starting a Process with an .html path opens it through its shell file
				// association. Disposing the Process object does not close the launched viewer.
				FileInfo app = new FileInfo(Assembly.GetExecutingAssembly().Location);
				string helpPath = Path.Combine(app.DirectoryName, "Help\\Napoveda.html");
                Process p = new Process();
                p.StartInfo = new System.Diagnostics.ProcessStartInfo(helpPath);
                p.Start();
                p.Dispose();
            }

        }
        #endregion

        /// <summary>
        /// On first run, when no Player1Name is stored, the name prompt comes before anything else.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (String.IsNullOrEmpty(Settings.Default.Player1Name))
            {
                EnterNameWindow window = new EnterNameWindow();
                window.ShowDialog();
                LoadPlayerBoxesFromSettings();
            }

            // Setting IsChecked here can raise Checked, which runs ToggleSoundEnabled and saves
            // the same value again.
            mniSound.IsChecked = Settings.Default.SoundEnabled;
        }

        private void MenuItem_Checked(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniSound)
            {
                ToggleSoundEnabled();
            }
        }

        private void MenuItem_Unchecked(object sender, RoutedEventArgs e)
        {
            if (e.Source == mniSound)
            {
                ToggleSoundEnabled();
            }
        }

        /// <summary>
        /// Reads the current check state instead of flipping a flag. Because of this, both Checked
        /// and Unchecked can call it and the saved setting and game.Waves still agree with the
        /// menu.
        /// </summary>
        private void ToggleSoundEnabled()
        {
            Settings.Default.SoundEnabled = mniSound.IsChecked;
            Settings.Default.Save();
            game.Waves.Enabled = mniSound.IsChecked;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stats indexes 0, 1 and 2 are stored as Player1Stats, Player2Stats and Player3Stats.
            // The game must still exist here because its stats are read after the window closes.
            Settings.Default.Player1Stats = game.Stats[0].SaveToString();
            Settings.Default.Player2Stats = game.Stats[1].SaveToString();
            Settings.Default.Player3Stats = game.Stats[2].SaveToString();

            Settings.Default.SoundEnabled = mniSound.IsChecked;
            Settings.Default.Save();
        }

        private void cascadeHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Cascade();
        }

        private void Cascade()
        {
            // When CheckCascade fails, the warning is shown only if the game is not in gsSleep. In
            // gsSleep a failed cascade is silent.
            if (!game.CheckCascade())
                if (game.State != GameState.gsSleep)
                    MessageBox.Show("Teď nemůžeš vyložit karty", "Vyložit karty", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }


        #region IDesktop implementation
        /// <summary>
        /// Only the new-game item is toggled; all other menu items stay enabled.
        /// </summary>
        public void DisableMenu()
        {
            mniGame.IsEnabled = false;
        }

        public void EnableMenu()
        {
            mniGame.IsEnabled = true;
        }

        /// <summary>
        /// This class only stores the flag and does not act on it.
        /// </summary>
        public bool NeedsToRecreateCardEngine
        {
            get;
            set;
        }

        //dělá se po spuštění nové hry - všechny dialogy se mají schovat
        public void HideDialogs()
        {
            // Hides all seven handler dialogs, including the bill and history forms.
            DialogHelper.HideHandlerDialog(badQ);
            DialogHelper.HideHandlerDialog(billForm);
            DialogHelper.HideHandlerDialog(flekBadQ);
            DialogHelper.HideHandlerDialog(flekQ);
            DialogHelper.HideHandlerDialog(goodQ);
            DialogHelper.HideHandlerDialog(historyForm);
            DialogHelper.HideHandlerDialog(suitQ);
        }

        /// <summary>
        /// The order matters: dialogs and the game's cards are hidden, then a new engine is built
        /// from the current settings and card pack, and only then is it handed to the game.
        /// </summary>
        public void RecreateCardEngine()
        {
            HideDialogs();
            game.HideAll();
            engine = CreateCardEngine();
            game.SetEngine(engine);
        }

        public void ShowGame(TGameMode gameMode, int buyerIndex, Nullable<int> suitIndex)
        {
            // Each of the three boxes gets the same game mode, buyer index and optional suit
            // index.
            playerBox1.ShowGame(gameMode, buyerIndex, suitIndex);
            playerBox2.ShowGame(gameMode, buyerIndex, suitIndex);
            playerBox3.ShowGame(gameMode, buyerIndex, suitIndex);
        }

        public void HideGame()
        {
            playerBox1.HideGame();
            playerBox2.HideGame();
            playerBox3.HideGame();
        }
        #endregion
        
        /// <summary>
        /// Balances are refreshed only by reloading the player boxes from the saved settings.
        /// </summary>
        internal void UpdateBalances()
        {
            LoadPlayerBoxesFromSettings();
        }
    }
}
