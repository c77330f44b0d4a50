/*
 * Runs one three-player Marias deal, from shuffle to scoring, as a state machine held in FState,
 * with seat 1 as the human and seats 2 and 3 played by TPlayer logic. Progress comes from three
 * sources. Delay schedules the next step by setting timerTimeout, and a background thread polls it
 * and marshals TimerTimerMethod onto the UI dispatcher. Card-box animation events
 * (HumanCardAnimated, CompCardAnimated and the others) react when the move they wait for ends.
 * Human input arrives through HumanCardClick and the three desktop buttons, each acting only in
 * the states it checks. FCompass names the seat acting now and FBuyer the seat playing the
 * contract; nearly every method reads both, so a handler must set them before the step that uses
 * them, while _gameId lets dialog callers notice that the deal changed while a dialog was open.
 */
using CardDraw;
using Marias.App;
using Marias.App.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace Marias.Game
{
    public class TGame
    {
        /// <summary>
        /// Lower and upper bounds, in milliseconds, passed to Global.GetRand for the random pauses
        /// in Delay.
        /// </summary>
        private const int BubbleDelayMin = 500;
        private const int BubbleDelayMax = 2000;

        private CardEngine cardEngine;
        /// <summary>
        /// Current step of the deal; every timer step and animation handler branches on it, and
        /// SuitQuestion also compares it by the enum's declared order.
        /// </summary>
        private GameState FState;
        private TGameMode FMode;
        private TGameFlek FFlek;

        /// <summary>
        /// Seat (1 to 3) of the hatter. It starts at 3 and New(false) advances it with Global.Next
        /// before each fresh deal; it must be set before Init, which flags that seat's trick box.
        /// </summary>
        private int FHat;
        private TPack FPack;
        private TPlayers FPlayers;
        /// <summary>
        /// Always seat 1, the only seat whose choices come from clicks and dialogs.
        /// </summary>
        private TPlayer FHuman;
        private TPlayer FHatter;
        /// <summary>
        /// Seat playing the contract; it starts as the hatter and is reassigned in the gsBadSuit
        /// step and when a seat takes over with durch in BadQuestion.
        /// </summary>
        private TPlayer FBuyer;

        /// <summary>
        /// Card number of the trump card, not a suit: Global.SuitI turns it into the suit where one
        /// is needed. Zero means no trump card is chosen, which is why clicks test FTrump &gt; 0.
        /// </summary>
        private int FTrump;
        private TTalon FTalon;
        private TTricks FTricks;
        /// <summary>
        /// Seat whose turn it is to answer, flek or play; timer steps advance it with Global.Next
        /// and the trick logic sets it to the trick holder.
        /// </summary>
        private int FCompass;

        private TWaves FWaves;
        private TBubbles FBubbles;

        private IDesktop desktop;

        /// <summary>
        /// Is true if any animation (talon, call-card) is running
        /// </summary>
        private bool isAnimated;
        /// <summary>
        /// Background poller that fires TimerTimer once timerTimeout is reached.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Time of the next scheduled step, or DateTime.MinValue when none is pending. Only one
        /// step can be pending: each Delay overwrites it, and the poller clears it before running
        /// the step.
        /// </summary>
        private DateTime timerTimeout;

        private List<PlayerStats> stats;
        /// <summary>
        /// Gate for HumanCardClick; clicks outside the windows opened by EnableHumanClick are
        /// ignored.
        /// </summary>
        private bool humanClickEnabled;
        /// <summary>
        /// Set when a computer buyer starts thinking after a bad suit; CompCardAnimated ignores
        /// gsCompBadTalon animation events that arrive less than 400 ms after it.
        /// </summary>
        private DateTime waitStart;

        /// <summary>
        /// Determines if the callback comes from a previously aborted dialog task (due to back navigation)
        /// </summary>
        private int _gameId=0;

        /// <summary>
        /// Prepares the table before any deal exists: it positions the buttons around the human's
        /// hand box, routes every card box's animation event to its handler and starts the polling
        /// thread. FHat starts at 3 so that the first New(false) advances it with Global.Next.
        /// Nothing is dealt here; New must be called to start a deal.
        /// </summary>
        public TGame(CardEngine cardEngine, IDesktop desktop)
        {
            this.desktop = desktop;
            ArrangeButton(desktop.TrumpButton, HorizontalAlignment.Center);
            ArrangeButton(desktop.TalonButton, HorizontalAlignment.Left);
            ArrangeButton(desktop.BadButton, HorizontalAlignment.Right);
            desktop.TrumpButton.Click += TrumpButton_Click;
            desktop.TalonButton.Click += TalonButton_Click;
            desktop.BadButton.Click += BadButton_Click;

            SetEngine(cardEngine);

            FMode = new TGameMode();
            FFlek = new TGameFlek();
            FHat = 3;
            FPack = new TPack();
            FPlayers = new TPlayers();
            // Seats are 1-based; TPlayers and the box arrays are indexed 1 to 3 throughout this
            // class.
            for (int i = 1; i <= 3; i++)
                FPlayers[i] = new TPlayer(i);
            FHuman = FPlayers[1];
            FTalon = new TTalon();
            FTricks = new TTricks();
            FBubbles = new TBubbles(this.desktop);

            FWaves = new TWaves();

            // Both computer hand boxes share CompCardAnimated, so that handler cannot tell seat 2
            // from seat 3 and relies on FState and FCompass instead.
            Boxes.HumanBox.CardAnimated += new CardEventHandler(HumanCardAnimated);
            Boxes.HandBox[2].CardAnimated += new CardEventHandler(CompCardAnimated);
            Boxes.HandBox[3].CardAnimated += new CardEventHandler(CompCardAnimated);
            Boxes.DropBox.CardAnimated += new CardEventHandler(DropCardAnimated);
            for (int i = 1; i <= 3; i++)
            {
                Boxes.TrickBox[i].CardAnimated += new CardEventHandler(TrickCardAnimated);
                Boxes.CallBox[i].CardAnimated += new CardEventHandler(CallBoxAnimated);
            }
            Boxes.TrumpBox.CardAnimated += new CardEventHandler(TrumpCardAnimated);
            Boxes.TrumpBox.CardTurned += new CardEventHandler(TrumpCardTurned);
            Boxes.TalonBox.CardAnimated += new CardEventHandler(TalonCardAnimated);
            Boxes.HumanBox.CardClick += new CardEventHandler(HumanCardClick);

            // DXMachine events here only toggle the desktop menu: disabled when an animation
            // starts, enabled when a card finishes moving or turning.
            DXMachine.CardAnimated += DXMachine_CardAnimated;
            DXMachine.CardTurned += DXMachine_CardTurned;
            DXMachine.AnimationStart += DXMachine_AnimationStart;

            // IsBackground lets the process exit while this endless loop is still running.
            thread = new Thread(ThreadMethod);
            thread.IsBackground = true;
            timerTimeout = DateTime.MinValue;
            thread.Start();

            // Statistics are loaded in seat order, so stats[0] belongs to seat 1; the list is
            // passed whole to BillAndContinue.
            stats = new List<PlayerStats>();
            stats.Add(PlayerStats.LoadFromString(Settings.Default.Player1Stats));
            stats.Add(PlayerStats.LoadFromString(Settings.Default.Player2Stats));
            stats.Add(PlayerStats.LoadFromString(Settings.Default.Player3Stats));
        }

        internal TGameFlek Flek { get { return FFlek; } }

        internal TGameMode Mode { get { return FMode; } }

        internal GameState State { get { return FState; } }

        internal List<PlayerStats> Stats { get { return stats; } }

        /// <summary>
        /// Keeps this class and DXMachine pointing at the same CardEngine instance.
        /// </summary>
        public void SetEngine(CardEngine cardEngine)
        {
            this.cardEngine = cardEngine;
            DXMachine.CardEngine = cardEngine;
        }

        /// <summary>
        /// Writes a trace line with the seat on turn, the buyer, the mode number and the state; it
        /// dereferences FBuyer, so it needs a deal started by New.
        /// </summary>
        private void LogGame(string s)
        {
            Logger.Log(s + " Compass="+FCompass.ToString()+", Buyer=" + FBuyer.Index.ToString() 
                + ", Mode=" + FMode.Number.ToString() + ", State=" + FState.ToString()
                );
        }

        /// <summary>
        /// Polls every 50 ms, so a step can run up to about 50 ms late. The timeout is cleared
        /// before TimerTimer runs, so a Delay called during that step schedules the next one
        /// instead of being erased.
        /// </summary>
        private void ThreadMethod(object data)
        {
            while (true)
            {
                Thread.Sleep(50);
                if (timerTimeout != DateTime.MinValue && DateTime.Now >= timerTimeout)
                {
                    timerTimeout = DateTime.MinValue;
                    TimerTimer(null);
                }
            }
        }

        /// <summary>
        /// Places a button above the human's hand box (HandBoxes[1]), with its bottom edge 39 px
        /// above the box's top, and aligns it against the box's horizontal center. Example: a box
        /// at X=100 with Width=400 has center 300; an 80 px button gets Left=205 (ending 15 px left
        /// of center), Center=260, or Right=315 (starting 15 px right of center).
        /// </summary>
        private void ArrangeButton(Button button, HorizontalAlignment horizontalAlignment)
        {
            var hb = Boxes.CurrentSettings.HandBoxes[1];
            var top = hb.Y - button.Height - 39;
            var center = hb.X + hb.Width / 2;
            var width = button.Width;
            double left = 0;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    left = center - width - 15;
                    break;
                case HorizontalAlignment.Center:
                    left = center - width / 2;
                    break;
                case HorizontalAlignment.Right:
                    left = center + 15;
                    break;
            }
            button.SetValue(Canvas.LeftProperty, left);
            button.SetValue(Canvas.TopProperty, top);
        }

        public TWaves Waves
        {
            get
            {
                return FWaves;
            }
        }

        /// <summary>
        /// Resets pack, talon, history, players, every box, mode, fleks and tricks, then hides the
        /// table. FHat must already hold the new hatter because its trick box is flagged here.
        /// Incrementing _gameId makes any dialog still open for the previous deal see a changed id
        /// when it returns, so its answer is dropped.
        /// </summary>
        public void Init()
        {
            FPack.Init();
            FTalon.Init();
            desktop.History.Init();

            for (int i = 1; i <= 3; i++)
            {
                FPlayers[i].Init();
                Boxes.HandBox[i].Init();
                Boxes.TrickBox[i].Init();
                Boxes.CallBox[i].Init();
            }

            Boxes.TrickBox[FHat].Hatter = true;
            Boxes.DropBox.Init();
            Boxes.TrumpBox.Init();
            Boxes.TalonBox.Init();

            FMode.Init();
            FFlek.Init();
            FTricks.Init();

            FTrump = 0;
            FState = GameState.gsUnknown;
            HideAll();

            _gameId++;
        }

        /// <summary>
        /// Starts a deal. With replayLastGame the hatter and pack come from the saved LastGame.
        /// Otherwise the hatter moves on one seat, the pack is shuffled, and both are saved in
        /// settings for a later replay. Init runs before dealing, and the hatter then starts as
        /// both the seat on turn and the buyer.
        /// </summary>
        public void New(bool replayLastGame)
        {
            // A step scheduled for the abandoned deal must not run in this one.
            timerTimeout = DateTime.MinValue;
            // A pending engine rebuild is done once and its flag cleared, before anything of the
            // new deal is drawn.
            if (desktop.NeedsToRecreateCardEngine)
            {
                desktop.RecreateCardEngine();
                desktop.NeedsToRecreateCardEngine = false;
            }

            desktop.HideGame();
            Thread.Sleep(300);
            Logger.Log("----");

            if (replayLastGame)
            {
                GameSerializer.Deserialize(Settings.Default.LastGame, out FHat, out FPack);
            }
            else
            {
                FHat = Global.Next(FHat);
                FPack.Init();
                // The Shuffle argument depends only on whether seat 1 is the hatter.
                FPack.Shuffle(FHat != 1);
                Settings.Default.LastGame = GameSerializer.Serialize(FHat, FPack);
                Settings.Default.Save();
            }

            Init();
            // The hatter stays buyer until a seat takes the game over after a bad suit or with
            // durch.
            FCompass = FHat;
            FHatter = FPlayers[FHat];
            FBuyer = FHatter;

            Distribute();
            desktop.History.LogHands(FBuyer.Index, FPlayers);
            SelectTrump();
        }

        /// <summary>
        /// Opens trump selection. A human hatter gets card clicks and a trump button that stays
        /// disabled until HumanCardClick records a chosen card. A computer hatter picks a trump
        /// card and a mode at once and shows a thinking bubble; the gdTrump step then moves that
        /// card to the trump box in TimerTimerMethod.
        /// </summary>
        public void SelectTrump()
        {
            FState = GameState.gsSelectTrump;
            FBubbles.HideAll();
            // FState is set above first, because ShowHands shows the human hatter's
            // trump-selection view only in gsSelectTrump.
            ShowHands();
            Boxes.TrumpBox.Hatter = FHat;
            Boxes.TalonBox.Hatter = FHat;

            if (FHatter == FHuman)
            {
                EnableHumanClick();
                desktop.TrumpButton.Visibility = Visibility.Visible;
                desktop.TrumpButton.IsEnabled = false;
            }
            else
            {
                FTrump = FHatter.SelectTrump();
                desktop.History.LogTrump(FBuyer.Index, FTrump);
                bool payOffer = false;
                FMode.SetNumber(FBuyer.SelectMode(FMode, FTrump, ref payOffer));
                FMode.PayOffer = payOffer;
                FBubbles.DrawThinking(FHat);
                Delay(GameDelay.gdTrump);
            }
        }

        /// <summary>
        /// Asks the other seats in turn whether the trump suit is acceptable. Which branch runs
        /// depends only on where FState falls in the GameState declaration relative to
        /// gsBeforeGoodQuestion. The opening branch shows the hatter's question bubble and moves
        /// FCompass to the next seat. The answering branch takes one reply from FCompass: bad stops
        /// the round at that seat in gsBadSuit so the next timer step hands it the talon, and good
        /// moves on.
        /// </summary>
        public void SuitQuestion()
        {
            // This is a reduced question.
            // It comes in recursively for all players.
            if (FState < GameState.gsBeforeGoodQuestion)
            {
                FState = GameState.gsSuitQuestion;

                FBubbles.DrawSuitQuestion(FHat);
                FCompass = Global.Next(FHat);
            }
            else
            {
                bool good = false;
                if (FCompass == 1) // If human player
                {
                    // The id is captured before the modal dialog; if New ran meanwhile, Init has
                    // incremented _gameId and the answer belongs to an abandoned deal.
                    var gameId = _gameId;
                    good = MariasDialogs.SuitQuestion();
                    if (_gameId != gameId) return; // Dialog from previously aborted task ignored (due to back navigation)
                }
                else good = FPlayers[FCompass].SuitReply();

                if (!good)
                {
                    FState = GameState.gsBadSuit;
                    FBubbles.DrawBad(FCompass);
                }
                else
                {
                    FBubbles.DrawGood(FCompass);
                    FCompass = Global.Next(FCompass);
                }
            }

            // Reaching the hatter again means every other seat answered good, since a bad answer
            // leaves FCompass where it is.
            if (FCompass == FHat)
                FState = GameState.gsBeforeGoodQuestion;

            // The pause drops to 10 ms when FCompass is seat 1, so the human's turn is not held
            // back by a bubble pause.
            Delay(GameDelay.gdBubble, FCompass == 1);
        }

        /// <summary>
        /// Runs the flek round of a game that is not good (IsGood false). The first call, from any
        /// other state, lets a human buyer who still holds a good mode pick a bad one through the
        /// dialog, then announces the mode and shows the game info. Each later call, after the
        /// timer step has moved FCompass on, asks that seat whether to flek or take over with
        /// durch. If a pass ends with no flek, the round ends in gsBeforePlay.
        /// </summary>
        public void BadQuestion()
        {
            bool qg = false;
            bool fg = false;
            bool durch = false;

            if (FState != GameState.gsBadQuestion)
            {
                // Reduced question
                FState = GameState.gsBadQuestion;

                if (FBuyer == FHuman)
                {
                    if (FMode.IsGood)
                    {
                        var gameId = _gameId;
                        int badMode = MariasDialogs.BadQuestion();
                        if (_gameId != gameId) return; // Dialog from previously aborted task ignored (due to back navigation)
                        FMode.SetNumber(badMode);
                    }
                }

                FBubbles.DrawGameMode(FCompass, FMode.Number, FMode.PayOffer);
                ShowGameInfos();
                // Seat 3 gets a 10 ms pause; the gsBadQuestion timer step advances FCompass with
                // Global.Next before asking.
                Delay(GameDelay.gdBubble, FCompass == 3);
            }
            else
            {
                // At the buyer and at the seat after it, GameFlek is cleared so each pass collects
                // fleks afresh, while GameLine still holds the previous pass's result.
                if (FCompass == Global.Next(FBuyer.Index)) FFlek.GameFlek = false;
                if ((FBuyer.Index == FCompass)) FFlek.GameFlek = false;

                // qg is true when the previous pass raised a flek (GameLine) and nobody has raised
                // one in this pass yet. The dialog and the computer players receive it as an
                // input.
                qg = (!FFlek.GameFlek) && FFlek.GameLine;
                durch = false;

                // Round counts how many times the questioning has come round to the buyer.
                if (FBuyer == FPlayers[FCompass]) FFlek.Round++;
                if (FCompass == 1)
                {
                    var gameId = _gameId;
                    MariasDialogs.FlekBadQuestion(FMode, FFlek, qg, ref fg, ref durch);
                    if (_gameId != gameId) return; // Dialog from previously aborted task ignored (due to back navigation)
                }
                else
                {
                    FPlayers[FCompass].FlekBad(FMode, FBuyer.Index, FFlek, qg, ref fg, ref durch);
                }

                // GameFlek stays true once any seat in this pass fleks.
                FFlek.GameFlek = FFlek.GameFlek || fg;
                if (fg)
                {
                    FWaves.Play(WaveType.wtFlek);
                    FFlek.Game++;
                    // GameFirst records the seat of the first game flek of the deal and is set
                    // only when Game turns 1.
                    if (FFlek.Game == 1) FFlek.GameFirst = FCompass;
                }

                // Taking over with durch makes this player the buyer of a durch. The flek history
                // is cleared, and gsBadSuit hands the talon to the new buyer on the next timer
                // step.
                if (durch)
                {
                    FBuyer = FPlayers[FCompass];
                    FMode.SetNumber(GameMode.gmDurch);
                    FFlek.Init();
                    FState = GameState.gsBadSuit;
                    ShowGameInfos();
                }
                else if ((Global.Next(FCompass) == FBuyer.Index) || (FBuyer.Index == FCompass))
                {
                    FFlek.GameLine = FFlek.GameFlek;
                    if (!FFlek.GameLine)
                    {
                        FState = GameState.gsBeforePlay;
                        FBubbles.DrawSilent(FCompass);
                        Delay(GameDelay.gdLastBubble);
                        return;
                    }
                }

                // When the buyer answers and the line is still open, old bubbles are cleared
                // before the next pass draws its own.
                if (FBuyer.Index == FCompass)
                    if (FFlek.GameLine)
                       FBubbles.HideAll();

                FBubbles.DrawBadFlek(FCompass, FFlek, fg, durch);
                Delay(GameDelay.gdBubble, FCompass == 3);
            }
        }

        /// <summary>
        /// Runs the flek round of a good game, tracking the game line and the seven line
        /// separately. It is entered from the gsGoodQuestion timer step with FCompass already
        /// advanced. Each seat may flek the game, flek the seven, or announce a seven or a hundred
        /// against. The round ends when a pass leaves both lines closed.
        /// </summary>
        public void GoodQuestion()
        {
            bool qg, q7;
            bool fg = false;
            bool f7 = false;
            bool a7 = false;
            bool a100 = false;

            // The buyer and the seat after it start a new pass, so both running fleks are cleared
            // while GameLine and SevenLine keep the previous pass.
            if (FCompass == Global.Next(FBuyer.Index)) { FFlek.GameFlek = false; FFlek.SevenFlek = false; }
            if (FBuyer.Index == FCompass) { FFlek.GameFlek = false; FFlek.SevenFlek = false; }

            // Same rule as qg in BadQuestion, kept separately for the game line (qg) and the seven
            // line (q7).
            qg = (!FFlek.GameFlek) && FFlek.GameLine;
            q7 = (!FFlek.SevenFlek) && FFlek.SevenLine;

            if (FBuyer == FPlayers[FCompass]) FFlek.Round++;

            // Flek runs for every seat, seat 1 included; for the human its ref outputs are then
            // handed into the dialog below.
            FPlayers[FCompass].Flek(FMode, FTrump, FBuyer.Index, FFlek, qg, q7, ref fg, ref f7, ref a7, ref a100);

            if (FCompass == 1)
            {
                var gameId = _gameId;
                MariasDialogs.FlekQuestion(FMode, FFlek, qg, q7, ref fg, ref f7, ref a7, ref a100);
                if (_gameId != gameId) return; // Dialog from previously aborted task ignored (due to back navigation)
            }

            // Announcing a hundred against (a100) also counts as a game flek, and a seven against
            // (a7) as a seven flek. Either one keeps the line open.
            FFlek.GameFlek = FFlek.GameFlek || fg || a100;
            FFlek.SevenFlek = FFlek.SevenFlek || f7 || a7;

            if (fg)
            {
                FWaves.Play(WaveType.wtFlek);
                FFlek.Game++;
                if (FFlek.Game == 1) FFlek.GameFirst = FCompass;
            }

            if (f7)
            {
                // Only one flek sound plays when a seat fleks both game and seven.
                if (!fg) FWaves.Play(WaveType.wtFlek);
                FFlek.Seven++;
                if (FFlek.Seven == 1) FFlek.SevenFirst = FCompass;
            }

            if (a7)
            {
                // A seven against records the announcing seat in A7Buyer, clears G7 and restarts
                // the seven flek count from zero.
                FMode.A7 = true;
                FMode.A7Buyer = FCompass;
                FMode.G7 = false;
                FFlek.Seven = 0;
            }

            if (a100)
            {
                // A hundred against works the same way for the game: A100Buyer records the seat,
                // G100 is cleared and the game flek count restarts.
                FMode.A100 = true;
                FMode.A100Buyer = FCompass;
                FMode.G100 = false;
                FFlek.Game = 0;
            }

            // End of a pass, as in BadQuestion: both lines take this pass's results, and the round
            // ends only when both are closed.
            if ((Global.Next(FCompass) == FBuyer.Index) || (FBuyer.Index == FCompass))
            {
                FFlek.GameLine = FFlek.GameFlek;
                FFlek.SevenLine = FFlek.SevenFlek;
                if (!FFlek.GameLine && !FFlek.SevenLine)
                {
                    bool skipped = false;
                    if (!FMode.A7 && !FMode.A100)
                    {
                        // With no "against" announcement, a game ends as gsSkipped instead of
                        // being played in two cases: a plain game with no fleks, or a seven with no
                        // seven flek and at most one game flek (none, when Play7WithFlek is on).
                        // BillAndContinue is told it was skipped.
                        if (FMode.Number == GameMode.gmGame && FFlek.Game ==0 && FFlek.Seven==0) skipped = true;
                        if (FMode.Number == GameMode.gm7 && FFlek.Game <= (Settings.Default.Play7WithFlek ? 0 : 1) && FFlek.Seven==0) skipped=true;
                    }
                    if (skipped) FState = GameState.gsSkipped;
                    else 
                        FState = GameState.gsBeforePlay;
                    
                    FBubbles.DrawSilent(FCompass);
                    Delay(GameDelay.gdLastBubble);
                    return;
                }
            }

            
            if (FBuyer.Index == FCompass)
                if (FFlek.GameLine || FFlek.SevenLine)
                    FBubbles.HideAll();

            // Game info is redrawn only when an against announcement changed the mode.
            if (a7 | a100) ShowGameInfos();

            FBubbles.DrawFlek(FCompass, FMode, FFlek, fg, f7, a7, a100);

            Delay(GameDelay.gdBubble, FCompass == 3);
        }

        /// <summary>
        /// Moves one card from seat FCompass to the table. The hand box animates it to the call box
        /// or the drop box, the player's hand loses it, every player records it as in the trick,
        /// and FTricks adds it. The animation's end event (DropCardAnimated or CallBoxAnimated)
        /// then continues through PlayCardAnimated.
        /// </summary>
        public void SelectCard(int ACard)
        {
            // In a good game, playing a value-6 card of a suit where the player holds a call sends
            // it to that player's call box rather than the drop box. Before that, all players
            // record ACard + 1 as in this seat's hand.
            if (FMode.IsGood && FPlayers[FCompass].GotCall(Global.SuitI(ACard)) && Global.ValueI(ACard) == 6)
            {
                for (int i = 1; i <= 3; i++)
                    FPlayers[i].Remember(ACard + 1, FCompass, CardState.stInHand);

                // isAnimated is cleared so that the first call-box animation event passes
                // CallBoxAnimated's guard and later ones are dropped.
                isAnimated = false;
                Boxes.HandBox[FCompass].DropCall(ACard, Boxes.CallBox[FCompass]);
                Boxes.DropBox.AddCall(); // Be prepared for Bauervanish                    
            }
            else
            {
                Boxes.HandBox[FCompass].DropCard(ACard, Boxes.DropBox);                
            }
            FPlayers[FCompass].Hand.DropCard(ACard);
            for (int i = 1; i <= 3; i++)
                FPlayers[i].Remember(ACard, FCompass, CardState.stInTrick);
            FTricks.AddCard(ACard, FCompass);
        }

        /// <summary>
        /// A human turn only opens clicks and waits for HumanCardClick; a computer turn picks and
        /// plays its card at once.
        /// </summary>
        public void Play()
        {
            if (FCompass == 1)
                EnableHumanClick();
            else
            {
                int card = FindBestMove();
                SelectCard(card);
            }
        }

        public void EnableHumanClick()
        {
            humanClickEnabled = true;
        }

        public void DisableHumanClick()
        {
            humanClickEnabled = false;
        }

        /// <summary>
        /// The state blocks are separate ifs in order, not else branches, so a block that changes
        /// FState lets a later block handle the same click. For example, the first non-trump click
        /// in gsTrumpSelected switches to gsTalonForGood and also selects that card for the talon.
        /// </summary>
        public void HumanCardClick(object sender, CardEventArgs e)
        {
            if (!humanClickEnabled) return;

            if (FState == GameState.gsSelectTrump)
            {
                // Clicking the selected card again deselects it and leaves FTrump at 0, while
                // clicking another card moves the selection; the trump button is enabled only
                // while a card is chosen.
                if (FTrump > 0) Boxes.HumanBox.UnselectCard(FTrump);
                if (FTrump != e.Card)
                {
                    Boxes.HumanBox.SelectCard(e.Card);
                    FTrump = e.Card;
                }
                else FTrump = 0;
                desktop.TrumpButton.IsEnabled = FTrump > 0;
            }

            if ((FState == GameState.gsTrumpSelected) || (FState == GameState.gsTalonForGood))
            {
                // Clicking the trump card while choosing the talon takes it back into the hand and
                // switches to gsTalonForBad.
                if (e.Card == FTrump)
                {
                    TakeTrumpBackInHand();
                    return;
                }

                // Cards for which Global.IsSharp is true cannot go into a good game's talon, so
                // such clicks are ignored.
                if (Global.IsSharp(e.Card)) return;
                FState = GameState.gsTalonForGood;
            }

            if ((FState == GameState.gsTalonForGood) || (FState == GameState.gsTalonForBad))
            {
                if ((FState == GameState.gsTalonForGood) && Global.IsSharp(e.Card)) return;
                // Toggles a card in or out of the talon, up to two cards. Removing one disables
                // the talon button, and HumanCardAnimated enables it again once two are chosen.
                if (FTalon.IsTalon(e.Card))
                {
                    Boxes.HumanBox.UnselectCard(e.Card);
                    FTalon.DropCard(e.Card);
                    desktop.TalonButton.IsEnabled = false;
                }
                else if (FTalon.Count < 2)
                {
                    Boxes.HumanBox.SelectCard(e.Card);
                    FTalon.AddCard(e.Card);
                }
            }

            if (FState == GameState.gsPlay)
            {
                // Illegal clicks are ignored; a legal one disables clicks first, so further clicks
                // during the card's animation do nothing.
                TLegalMoves legalMoves = new TLegalMoves(FCompass);
                legalMoves.Find(FHuman.Cards, FMode, Global.SuitI(FTrump),
                    FBuyer.Index, FTricks);
                if (legalMoves.IsLegal(e.Card))
                {
                    DisableHumanClick();
                    SelectCard(e.Card);
                }
            }
        }

        /// <summary>
        /// Returns the trump card to the human's hand and restarts talon choice as gsTalonForBad:
        /// the talon is cleared, both talon buttons are disabled and FTrump becomes 0.
        /// </summary>
        private void TakeTrumpBackInHand()
        {
            FState = GameState.gsTalonForBad;
            FHuman.Hand.AddCard(FTrump);
            FHuman.Hand.Sort(true, true);
            Boxes.HumanBox.TakeCards(FHuman.Hand);
            Boxes.HumanBox.AnimateSync();
            Boxes.HumanBox.FTrump = 0;
            desktop.BadButton.IsEnabled = false;
            desktop.TalonButton.IsEnabled = false;
            FTrump = 0;
            FTalon.Init();
        }

        /// <summary>
        /// Continues the human's flow when a hand box animation ends, by FState. It re-enables
        /// clicks and buttons during trump and talon choice, starts the suit question after a good
        /// talon, schedules the bad question after a bad talon, offers the talon after a bad suit,
        /// and starts play in gsBeforePlay.
        /// </summary>
        public void HumanCardAnimated(object sender, CardEventArgs e)
        {
            LogGame("HumanCardAnimated");
            if (FState == GameState.gsSelectTrump)
                if (FTrump > 0)
                    desktop.TrumpButton.IsEnabled = true;

            if (FState == GameState.gsTrumpSelected)
            {
                EnableHumanClick();
            }

            if (FState == GameState.gsTalonForGood || FState == GameState.gsTalonForBad)
            {
                if (FState == GameState.gsTalonForBad)
                    FTrump = 0;

                EnableHumanClick();
                if (FTalon.Count == 2)
                    desktop.TalonButton.IsEnabled = true;
            }

            if (FState == GameState.gsAfterTalonForGood)
            {
                SuitQuestion();
            }

            if (FState == GameState.gsAfterTalonForBad)
            {
                Delay(GameDelay.gdNothing);
            }

            if (FState == GameState.gsSuitQuestion)
            {
            }

            if (FState == GameState.gsBadSuit)
            {
                // The gsBadSuit step has already put the talon into the human's hand; the talon
                // button is centered and relabeled so the human confirms taking it, and
                // TalonButton_Click continues in gsTakeTalon.
                FState = GameState.gsTakeTalon;
                desktop.TalonButton.Visibility = Visibility.Visible;
                desktop.TalonButton.IsEnabled = true;
                ArrangeButton(desktop.TalonButton, HorizontalAlignment.Center);
                desktop.TalonButton.Content = "Vzít talon";
                FBubbles.HideAll();
            }

            if (FState == GameState.gsBeforePlay)
            {
                FBubbles.HideAll();
                Boxes.TalonBox.Hide();
                // FState changes after Delay is called; the scheduled step reads it later, finds
                // gsPlay and calls Play.
                Delay(GameDelay.gdCard);
                FState = GameState.gsPlay;
            }
        }

        private void BadButton_Click(object sender, RoutedEventArgs e)
        {
            TakeTrumpBackInHand();
        }

        /// <summary>
        /// While a talon is being chosen, discards the two picked cards: both leave the human's
        /// hand and move to the talon box. After a good talon, calls are counted against the trump
        /// and the hand is re-sorted. The state becomes gsAfterTalonForGood or gsAfterTalonForBad,
        /// and HumanCardAnimated continues when the animation ends. In gsTakeTalon it only opens
        /// the bad talon choice and relabels the button.
        /// </summary>
        private void TalonButton_Click(object sender, RoutedEventArgs e)
        {
            if (FState == GameState.gsTalonForGood || FState == GameState.gsTalonForBad)
            {
                desktop.TalonButton.Visibility = Visibility.Hidden;
                desktop.BadButton.Visibility = Visibility.Hidden;
                DisableHumanClick();

                desktop.History.LogTalon(1, FTalon);

                FHuman.Hand.DropCard(FTalon.GetCard(1));
                FHuman.Hand.DropCard(FTalon.GetCard(2));
                FHuman.MarkTalon(FTalon);

                Boxes.HumanBox.MoveCardSync(FTalon.GetCard(1), Boxes.TalonBox);
                Boxes.HumanBox.MoveCardSync(FTalon.GetCard(2), Boxes.TalonBox);

                if (FState == GameState.gsTalonForGood)
                {
                    FHuman.CountCalls(FTrump);
                    SortHand(FHuman.Hand);
                    Boxes.HumanBox.TakeCards(FHuman.Hand);
                }
                Boxes.HumanBox.UpdateCards();
                Boxes.HumanBox.AnimateSync();

                if (FState == GameState.gsTalonForGood)
                    FState = GameState.gsAfterTalonForGood;
                else
                    FState = GameState.gsAfterTalonForBad;
            }

            if (FState == GameState.gsTakeTalon)
            {
                FState = GameState.gsTalonForBad;
                EnableHumanClick();
                Boxes.HumanBox.UnselectAll();
                desktop.TalonButton.IsEnabled = false;
                desktop.TalonButton.Content = "Odhodit talon";
            }
        }

        /// <summary>
        /// Confirms the human hatter's trump card: the card leaves the hand for the trump box, the
        /// mode is chosen, and the talon and bad buttons appear, with the talon button disabled
        /// until two cards are picked. Clicks stay off until the animation ends, when
        /// HumanCardAnimated sees gsTrumpSelected and enables them.
        /// </summary>
        private void TrumpButton_Click(object sender, RoutedEventArgs e)
        {
            bool payOffer = false;
            if (FState == GameState.gsSelectTrump)
            {
                desktop.TrumpButton.Visibility = Visibility.Hidden;
                FHuman.Hand.DropCard(FTrump);
                SortHand(FHuman.Hand);
                FHuman.SelectMode(FMode, FTrump, ref payOffer);
                Boxes.HumanBox.FTrump = FTrump;
                Boxes.HumanBox.MoveCard(FTrump, Boxes.TrumpBox);
                Boxes.HumanBox.TakeCards(FHuman.Hand);
                Boxes.HumanBox.ShowFaces();
                Boxes.HumanBox.AnimateSync();

                desktop.TalonButton.Visibility = Visibility.Visible;
                desktop.TalonButton.IsEnabled = false;
                desktop.TalonButton.Content = "Odhodit talon";
                ArrangeButton(desktop.TalonButton, HorizontalAlignment.Left);

                desktop.BadButton.Visibility = Visibility.Visible;
                desktop.BadButton.IsEnabled = true;

                DisableHumanClick();
                desktop.History.LogTrump(FBuyer.Index, FTrump);
                FState = GameState.gsTrumpSelected;
            }
        }

        /// <summary>
        /// Drives the computer flow when a seat 2 or 3 hand animation ends, by FState. After the
        /// trump card leaves a computer hatter's hand, the talon discard is scheduled and
        /// isAnimated is set, so further gsCompTalon events are ignored until the timer step clears
        /// it. After the discard, the suit question (good game) or bad question starts. After a bad
        /// suit, the new computer buyer shows a thinking bubble before it discards.
        /// </summary>
        public void CompCardAnimated(object sender, CardEventArgs e)
        {
            LogGame("CompCardAnimated");
            if (FState == GameState.gsSelectTrump)
            {
                FState = GameState.gsCompTalon;
                Delay(GameDelay.gdTalon);
                isAnimated = true;
            }
            else if (FState == GameState.gsCompTalon)
            {
                if (isAnimated) return;
                desktop.History.LogTalon(FBuyer.Index, FTalon);
                if (FMode.IsGood) SuitQuestion();
                else
                {
                    LogGame("BadQuestion #1");
                    BadQuestion();
                }
            }
            else if (FState == GameState.gsCompBadTalon)
            {
                // Events arriving less than 400 ms after waitStart are ignored; only a later one
                // starts the bad question.
                if ((DateTime.Now - waitStart).TotalMilliseconds < 400) return;

                desktop.History.LogTalon(FBuyer.Index, FTalon);
                LogGame("BadQuestion #2");
                BadQuestion();
            }
            else if (FState == GameState.gsCompBadSuit)
            {
                FState = GameState.gsCompBadTalon;
                FBubbles.HideAll();
                FBubbles.DrawThinking(FCompass);
                waitStart = DateTime.Now;
                Delay(GameDelay.gdBubble);
            }
            else if (FState == GameState.gsBeforePlay)
            {
                FBubbles.HideAll();
                Boxes.TalonBox.Hide();
                Delay(GameDelay.gdCard);
                FState = GameState.gsPlay;
            }
            else if (FState == GameState.gsCascade)
            {
                // For a computer buyer's cascade, CheckCascade starts the animation without
                // scheduling anything, and this schedules the scoring step.
                Delay(GameDelay.gdBubble);
            }

        }

        private void Delay(GameDelay ADelay)
        {
            Delay(ADelay, false);
        }

        /// <summary>
        /// Schedules the next TimerTimerMethod step. Each kind of pause has a fixed or random
        /// interval plus 1 ms, and ASkip replaces it with 10 ms. Example: gdBubble draws a value
        /// between 500 and 2000 and adds one; with ASkip it runs after 10 ms. Setting timerTimeout
        /// replaces any step still pending, and the menu stays disabled until TimerTimerMethod
        /// enables it.
        /// </summary>
        private void Delay(GameDelay ADelay, bool ASkip)
        {
            int interval = 0;
            switch (ADelay)
            {
                case GameDelay.gdNothing:
                    interval = 100;
                    break;
                case GameDelay.gdTrump:
                    interval = Global.GetRand(200, BubbleDelayMin);
                    break;
                case GameDelay.gdTalon:
                    interval = Global.GetRand(BubbleDelayMin, 1500);
                    break;
                case GameDelay.gdBubble:
                    interval = Global.GetRand(BubbleDelayMin, BubbleDelayMax);
                    break;
                case GameDelay.gdLastBubble:
                    interval = 1000;
                    break;
                case GameDelay.gdCard:
                    interval = Global.GetRand(200, 1200);
                    break;
                case GameDelay.gdTrick:
                    interval = 1800;
                    break;
                case GameDelay.gdCaught:
                    interval = 1000;
                    break;
            }
            interval++;
            if (ASkip) interval = 10;

            Logger.Log("Delay " + ADelay.ToString() + ", Interval=" + interval.ToString()
                + ", Skip=" + ASkip.ToString() + ", Timer=" + DateTime.Now.AddMilliseconds(interval).ToString("MM/dd/yyyy hh:mm:ss.fff"));
            timerTimeout = DateTime.Now.AddMilliseconds(interval);
            desktop.DisableMenu();
        }

        /// <summary>
        /// Continues after a played card finishes moving. If FTricks.Compass is not 1, the trick
        /// goes on and the next seat is scheduled after a gdCard pause. When it is 1, the trick is
        /// treated as complete: a TBrain for the mode and trump suit finds its holder, that seat
        /// leads next, the trick is logged, and the deal either ends as caught or schedules gsTrick
        /// to sweep the cards.
        /// </summary>
        public void PlayCardAnimated()
        {
            if (FTricks.Compass != 1)
            {
                Delay(GameDelay.gdCard);
                // FCompass changes after Delay; the scheduled gsPlay step reads it and plays for
                // that seat.
                FCompass = Global.Next(FCompass);
            }
            else
            {
                TBrain brain = new TBrain(0);
                brain.Init(FMode, Global.SuitI(FTrump));
                // Holder is set here, before LostBetl and LostDurch, which read it.
                FTricks.GetCurrentTrick().Holder = brain.GetTrickHolder(FTricks.GetCurrentTrick());
                FCompass = FTricks.GetCurrentTrick().Holder;
                desktop.History.LogTrick(FTricks.Count, FTricks.GetCurrentTrick());
                // Betl and durch can be lost in the middle of play. The count is advanced for the
                // trick just logged, the computer hands are shown, and the next timer step goes to
                // scoring as gsCaught.
                if (LostBetl() || LostDurch())
                {
                    FTricks.Count++;
                    FBubbles.DrawCaught(Global.Next(FBuyer.Index));
                    Boxes.HandBox[2].ShowFaces();
                    Boxes.HandBox[3].ShowFaces();
                    Delay(GameDelay.gdCaught);
                    FState = GameState.gsCaught;
                }
                else
                {
                    Delay(GameDelay.gdTrick);
                    FState = GameState.gsTrick;
                }
            }
        }

        public void DropCardAnimated(object sender, CardEventArgs e)
        {
            if (FState == GameState.gsPlay)
            {
                FWaves.Play(WaveType.wtKarta);
                PlayCardAnimated();
            }
        }

        /// <summary>
        /// Only the first call-box animation event after SelectCard cleared isAnimated counts;
        /// repeated events for the same card are ignored.
        /// </summary>
        public void CallBoxAnimated(object sender, CardEventArgs e)
        {
            if (isAnimated)
                return;
            isAnimated = true;
            if (FState == GameState.gsPlay)
            {
                FWaves.Play(WaveType.wtHlaska);
                PlayCardAnimated();
            }
        }

        /// <summary>
        /// Reacts once per sweep: the gsTrick step clears isAnimated before sending the trick to
        /// its holder's box, so only the first card's event proceeds. With a computer buyer, a
        /// cascade is checked before the next trick.
        /// </summary>
        public void TrickCardAnimated(object sender, CardEventArgs e)
        {
            if (isAnimated) return;
            isAnimated = true;
            if (FState == GameState.gsTrick)
            {
                if (FBuyer.Index != 1)
                    if (CheckCascade()) return;
                // A deal has 10 tricks. After the tenth, the game goes to scoring, or to gsCaught
                // if the last trick broke a betl or durch.
                if (FTricks.Count < 10)
                {
                    FState = GameState.gsPlay;
                    // The trick holder leads; a human holder gets clicks at once, while a
                    // computer's card is scheduled after a gdCard pause.
                    Boxes.DropBox.First = FCompass;
                    if (FCompass == 1)
                        Play();
                    else
                        Delay(GameDelay.gdCard);
                }
                else
                {
                    FState = GameState.gsBill;
                    if (LostBetl() || LostDurch()) FState = GameState.gsCaught;   
                    Delay(GameDelay.gdNothing);
                }
            }
        }

        public void TrumpCardAnimated(object sender, CardEventArgs e)
        {
            EnableHumanClick();
        }

        /// <summary>
        /// The computer buyer's trump card is turned face up in the gsBeforeGoodQuestion step; the
        /// end of that turn opens the good question.
        /// </summary>
        public void TrumpCardTurned(object sender, CardEventArgs e)
        {
            BeforeGoodQuestion();
        }

        public void TalonCardAnimated(object sender, CardEventArgs e)
        {
            EnableHumanClick();
        }

        /// <summary>
        /// Deals from the hatter onward: the hatter receives 12 cards and the next two seats 10
        /// each, 32 in all. Example: with FHat=2, seat 2 gets twelve, then Global.Next(2) and the
        /// seat after it ten each.
        /// </summary>
        public void Distribute()
        {
            int count = 12, player = FHat;
            for (int i = 1; i <= 3; i++)
            {
                for (int j = 1; j <= count; j++)
                    FPlayers[player].AddCard(FPack.DropCard());
                player = Global.Next(player);
                count = 10;
            }
        }

        /// <summary>
        /// Puts card numbers 1 to 32 back into the pack and shuffles it with a flag that depends
        /// only on whether FHat is 3.
        /// </summary>
        public void Collect()
        {
            for (int i = 1; i <= 32; i++) FPack.AddCard(i);
            FPack.Shuffle(FHat != 3);
        }

        /// <summary>
        /// Lays the hands into their boxes. The human's hand is sorted first unless the human is
        /// the hatter. Only in gsSelectTrump does a human hatter get the trump-selection view, and
        /// computer hands are shown as backs.
        /// </summary>
        public void ShowHands()
        {
            if (FHatter != FHuman)
            {
                SortHand(FHuman.Hand);
                Boxes.HumanBox.TakeCards(FHuman.Hand);
            }
            for (int i = 1; i <= 3; i++)
            {
                Boxes.HandBox[i].TakeCards(FPlayers[i].Hand);
                if (i == 1)
                {
                    if (FHatter == FHuman
                        && FState == GameState.gsSelectTrump)
                        Boxes.HumanBox.ShowTrumpSelection();
                    else
                    {
                        Boxes.HumanBox.ShowFaces();
                        Boxes.HumanBox.Show();
                    }
                }
                else
                {
                    Boxes.HandBox[i].ShowBacks();
                }
            }
        }

        /// <summary>
        /// One scheduled step of the deal, run on the UI thread. The state blocks are tested in
        /// order and several do not return, so a block that changes FState can hand the same step
        /// to a later block; a human buyer in gsBeforeGoodQuestion moves to gsBeforeGoodQuestion2
        /// and its dialog opens in this step. Blocks that start an animation leave the next move to
        /// the matching CardAnimated handler.
        /// </summary>
        private void TimerTimerMethod()
        {
            LogGame("TimerTimerMethod");
            desktop.EnableMenu();
            // Buffer filled by DropTalon with two talon cards, read at indexes 1 and 2.
            TTalonCards talon = new TTalonCards();
            if (FState == GameState.gsSelectTrump)
            {
                // A computer hatter's chosen trump card leaves its hand for the trump box;
                // CompCardAnimated then schedules the talon discard.
                FHatter.Hand.DropCard(FTrump);
                Boxes.HandBox[FHat].MoveCard(FTrump, Boxes.TrumpBox);
                Boxes.HandBox[FHat].TakeCards(FHatter.Hand);
                Boxes.HandBox[FHat].AnimateSync();
            }

            if (FState == GameState.gsCompTalon)
            {
                // Cleared so that the CompCardAnimated event of this discard animation starts the
                // questioning.
                isAnimated = false;
                //Compy does it here
                if (!FMode.IsGood) FBuyer.AddCard(FTrump);
                // In a game that is not good, the trump card has just gone back into the buyer's
                // cards, so DropTalon may choose it.
                FBuyer.DropTalon(ref talon);
                FTalon.AddCard(talon[1]);
                FTalon.AddCard(talon[2]);
                // A discarded trump card animates from the trump box rather than from the hand
                // box.
                if (talon[1] == FTrump || talon[2] == FTrump)
                {
                    Boxes.TrumpBox.MoveCard(FTrump, Boxes.TalonBox);
                    Boxes.TrumpBox.AnimateSync();
                }
                if (talon[1] != FTrump)
                    Boxes.HandBox[FCompass].MoveCard(FTalon.GetCard(1), Boxes.TalonBox);
                if (talon[2] != FTrump)
                    Boxes.HandBox[FCompass].MoveCard(FTalon.GetCard(2), Boxes.TalonBox);

                Boxes.HandBox[FCompass].TakeCards(FBuyer.Hand);
                Boxes.HandBox[FCompass].AnimateSync();
            }

            if (FState == GameState.gsCompBadTalon)
            {
                // A computer buyer after a bad suit picks its bad mode from the current one and
                // then discards two cards; CompCardAnimated starts BadQuestion once 400 ms have
                // passed since waitStart.
                FMode.SetNumber(FBuyer.SelectBadMode(FMode));
                FBuyer.DropTalon(ref talon);
                FTalon.AddCard(talon[1]);
                FTalon.AddCard(talon[2]);
                Boxes.HandBox[FCompass].MoveCard(FTalon.GetCard(1), Boxes.TalonBox);
                Boxes.HandBox[FCompass].MoveCard(FTalon.GetCard(2), Boxes.TalonBox);
                Boxes.HandBox[FCompass].TakeCards(FBuyer.Hand);
                Boxes.HandBox[FCompass].AnimateSync();
            }

            if (FState == GameState.gsSuitQuestion)
            {
                SuitQuestion();
                return;
            }

            if (FState == GameState.gsAfterTalonForBad)
            {
                LogGame("BadQuestion #3");
                BadQuestion();
                return;
            }

            // Hands the talon to the seat that said bad (FCompass). In a good game the old buyer
            // gets the trump card back, and it forgets the talon; the new holder takes the two
            // talon cards and becomes FBuyer. A computer holder moves on to gsCompBadSuit, while
            // for the human the state stays gsBadSuit so HumanCardAnimated can offer the talon
            // button.
            if (FState == GameState.gsBadSuit)
            {
                if (FMode.IsGood)
                    FBuyer.Hand.AddCard(FTrump);
                FBuyer.ForgetTalon();

                FPlayers[FCompass].TakeCard(FTalon.GetCard(1));
                FPlayers[FCompass].TakeCard(FTalon.GetCard(2));

                FHuman.Hand.Sort(true, true);
                Boxes.HandBox[FBuyer.Index].TakeCards(FBuyer.Hand);
                if (FBuyer == FHuman)
                    Boxes.HandBox[FBuyer.Index].ShowFaces();
                else
                    Boxes.HandBox[FBuyer.Index].ShowBacks();
                Boxes.HandBox[FBuyer.Index].TakeCards(FPlayers[FBuyer.Index].Hand);
                Boxes.HandBox[FBuyer.Index].AnimateSync();


                // FTrump is cleared only after the trump card was put back into the old buyer's
                // hand above.
                FTrump = 0;
                Boxes.TalonBox.MoveCard(FTalon.GetCard(1), Boxes.HandBox[FCompass]);
                Boxes.TalonBox.MoveCard(FTalon.GetCard(2), Boxes.HandBox[FCompass]);
                Boxes.HandBox[FCompass].TakeCards(FPlayers[FCompass].Hand);
                if (FCompass == 1)
                    Boxes.HandBox[FCompass].ShowFaces();
                else
                    Boxes.HandBox[FCompass].ShowBacks();

                if (FCompass == 1)
                {
                    // The human sees the two talon cards selected in the hand.
                    Boxes.HumanBox.SelectCard(FTalon.GetCard(1));
                    Boxes.HumanBox.SelectCard(FTalon.GetCard(2));
                }

                Boxes.HandBox[FCompass].AnimateSync();

                FTalon.Init();
                Boxes.TalonBox.Hatter = FCompass;
                FBuyer = FPlayers[FCompass];

                if (FCompass != 1)
                    FState = GameState.gsCompBadSuit;

            }

            if (FState == GameState.gsBeforeGoodQuestion)
            {
                if (FBuyer == FHuman)
                {
                    // A human buyer falls straight through to the next block, which opens the good
                    // question dialog in this same step.
                    FState = GameState.gsBeforeGoodQuestion2;
                }
                else
                {
                    //Compy has already counted the mode. The trump card is not turned yet.
                    Boxes.TrumpBox.TurnCard(FTrump);
                    // Returning leaves the next move to TrumpCardTurned, which calls
                    // BeforeGoodQuestion when the turn ends.
                    FState = GameState.gsBeforeGoodQuestion2;
                    return;
                }
            }

            if (FState == GameState.gsBeforeGoodQuestion2)
            {
                if (FBuyer == FHuman)
                {
                    bool payOffer;
                    var gameId = _gameId;
                    int goodMode = MariasDialogs.GoodQuestion(out payOffer);
                    if (_gameId != gameId) return; // Dialog from previously aborted task ignored (due to back navigation)
                    FMode.SetNumber(goodMode);
                    FMode.PayOffer = payOffer;
                }

                BeforeGoodQuestion();
                return;
            }

            if (FState == GameState.gsGoodQuestion)
            {
                // Each good question step moves to the next seat before asking, starting from the
                // seat where the mode was announced.
                FCompass = Global.Next(FCompass);
                GoodQuestion();
                return;
            }

            if (FState == GameState.gsBadQuestion)
            {
                FCompass = Global.Next(FCompass);
                LogGame("BadQuestion #4");
                BadQuestion();
                return;
            }

            if (FState == GameState.gsBeforePlay)
            {
                // The buyer leads the first trick. In a good game the trump card goes from the
                // trump box back to the hatter's hand box and the buyer's hand, and that
                // animation's handler moves on to gsPlay; otherwise play starts after a short
                // pause.
                FCompass = FBuyer.Index;
                Boxes.DropBox.First = FCompass;
                if (FMode.IsGood)
                {
                    Boxes.TrumpBox.MoveCard(FTrump, Boxes.HandBox[FHat]);
                    FBuyer.Hand.AddCard(FTrump);
                    if (FBuyer == FHuman) SortHand(FHuman.Hand);
                    Boxes.HandBox[FBuyer.Index].TakeCards(FBuyer.Hand);
                    if (FBuyer == FHuman)
                        Boxes.HandBox[FBuyer.Index].ShowFaces();
                    else
                        Boxes.HandBox[FBuyer.Index].ShowBacks();
                    Boxes.HandBox[FBuyer.Index].TakeCards(FPlayers[FBuyer.Index].Hand);
                    Boxes.HandBox[FBuyer.Index].AnimateSync();
                }
                else
                {
                    FBubbles.HideAll();
                    Boxes.TalonBox.Hide();
                    FState = GameState.gsPlay;
                    Delay(GameDelay.gdNothing);
                }
                return;
            }

            if (FState == GameState.gsPlay)
            {
                Play();
                return;
            }

            if (FState == GameState.gsTrick)
            {
                isAnimated = false;
                // isAnimated is cleared so that TrickCardAnimated acts on the first event of this
                // sweep; the cards go to the holder's trick box.
                Boxes.DropBox.SendTrick(Boxes.TrickBox[FTricks.GetCurrentTrick().Holder]);
                return;
            }

            // Scoring for each ending: normal (gsBill), lost betl or durch (gsCaught), skipped
            // after the good question, or cascade. The pack is refilled first, and BillAndContinue
            // gets one flag per ending. Continuing schedules gsNext, whose step calls New(false);
            // otherwise gsSleep waits with no step scheduled.
            if (FState == GameState.gsBill || FState == GameState.gsCaught || FState == GameState.gsSkipped || FState == GameState.gsCascade)
            {
                if (FState == GameState.gsCascade)
                    desktop.History.LogCascade(FBuyer.Index);
                Collect();

                if (MariasDialogs.BillAndContinue(FMode, Global.SuitI(FTrump), FBuyer.Index, FFlek, FTricks, FPlayers, stats,
                    FState == GameState.gsCaught, FState == GameState.gsSkipped, FState == GameState.gsCascade))
                {
                    FState = GameState.gsNext;
                    Delay(GameDelay.gdNothing);
                }
                else
                {
                    FState = GameState.gsSleep;
                }
                HideAll();
                return;
            }

            if (FState == GameState.gsNext)
            {
                New(false);
            }
        }

        /// <summary>
        /// Announces the good game's mode at FCompass and opens the good flek round. FState becomes
        /// gsGoodQuestion after Delay, and the scheduled step reads it later.
        /// </summary>
        private void BeforeGoodQuestion()
        {
            FBubbles.HideAll();
            FBubbles.DrawGameMode(FCompass, FMode.Number, FMode.PayOffer);
            ShowGameInfos();
            Delay(GameDelay.gdBubble, FCompass == 3);

            // A sedma ve hre!
            FFlek.SevenLine = FMode.G7;

            FState = GameState.gsGoodQuestion;
        }

        /// <summary>
        /// Called on the polling thread. Dispatcher.Invoke is synchronous, so the poller waits for
        /// the step to finish on the UI thread before it checks timerTimeout again, and two steps
        /// never overlap through this path.
        /// </summary>
        public void TimerTimer(object objectState)
        {
            LogGame("TimerTimer");
            desktop.TrumpButton.Dispatcher.Invoke(new Action(() => TimerTimerMethod()));
        }

        /// <summary>
        /// Shows the mode, the buyer's seat and the trump card's suit in the desktop's game info.
        /// </summary>
        public void ShowGameInfos()
        {
            desktop.ShowGame(FMode, FBuyer.Index, Global.SuitI(FTrump));
        }

        /// <summary>
        /// Betl is lost as soon as the buyer holds any trick. Reads the current trick's Holder,
        /// so it must run after that is set.
        /// </summary>
        public bool LostBetl()
        {
            return (FMode.Number == GameMode.gmBetl && FTricks.GetCurrentTrick().Holder == FBuyer.Index);
        }

        /// <summary>
        /// Durch is lost as soon as any trick is held by someone other than the buyer.
        /// </summary>
        public bool LostDurch()
        {
            return (FMode.Number == GameMode.gmDurch && (FTricks.GetCurrentTrick().Holder != FBuyer.Index));
        }

        /// <summary>
        /// Clears the table: hides every box, clears the trick boxes' game info, and hides bubbles,
        /// buttons and dialogs. It runs in Init and after scoring.
        /// </summary>
        public void HideAll()
        {
            for (int i = 1; i <= 3; i++)
            {
                Boxes.HandBox[i].Hide();
                Boxes.TrickBox[i].Hide();
                Boxes.TrickBox[i].GameInfoText = "";
                Boxes.TrickBox[i].Init();
            }
            Boxes.TrumpBox.Hide();
            Boxes.TalonBox.Hide();
            Boxes.DropBox.Hide();

            FBubbles.HideAll();
            desktop.TrumpButton.Visibility = Visibility.Hidden;
            desktop.TalonButton.Visibility = Visibility.Hidden;
            desktop.BadButton.Visibility = Visibility.Hidden;

            desktop.HideDialogs();
        }

        /// <summary>
        /// Returns the other computer seat: 2 gives 3 and any other value gives 2. CheckCascade
        /// calls it only for a computer buyer, so the argument is 2 or 3.
        /// </summary>
        public int TheOther(int i)
        {
            if (i == 2) return 3;
            else return 2;
        }

        /// <summary>
        /// Checks whether a TBrain built on the buyer's cards reports GotCascade. It runs only in
        /// gsPlay or gsTrick, with no seven or hundred against, in a game that is not good or with
        /// the buyer on turn. For a computer buyer it runs only while at most seven tricks are
        /// counted, so a Count of 8 is never checked. On success the buyer's hand is shown and
        /// FState becomes gsCascade, which a later step scores.
        /// </summary>
        public bool CheckCascade()
        {
            const int TrickCount = 7;

            bool result = false;
            if (FState != GameState.gsPlay && FState != GameState.gsTrick) return result;

            if (FTricks.Count <= TrickCount || FBuyer.Index == 1)
                if (FMode.IsGood == false || FBuyer.Index == FCompass)
                    if (!FMode.A7 && !FMode.A100)
                    {
                        TBrain gotCascadeComputer = new TBrain(FBuyer.Index);
                        gotCascadeComputer.Init(FBuyer.Cards, FMode, Global.SuitI(FTrump));
                        if (gotCascadeComputer.GotCascade())
                        {
                        
                            FBubbles.DrawCascade(FBuyer.Index, FMode);
                            Boxes.HandBox[FBuyer.Index].ShowFaces();
                            // A human buyer's cascade schedules scoring at once; a computer
                            // buyer's cascade animation ends in CompCardAnimated, which schedules
                            // it.
                            if (FBuyer.Index == 1)
                                Delay(GameDelay.gdBubble);
                            else
                            {
                                Boxes.HandBox[FBuyer.Index].AnimateCascade();
                                Boxes.HandBox[TheOther(FBuyer.Index)].ShowFaces();
                                Boxes.HandBox[TheOther(FBuyer.Index)].AnimateCascade();                        
                            }

                            FState = GameState.gsCascade;
                            result = true;
                        }
                    }


            return result;
        }

        /// <summary>
        /// Asks the player on turn for its card, given the mode, trump card, buyer, fleks and
        /// tricks so far.
        /// </summary>
        public int FindBestMove()
        {
            return FPlayers[FCompass].SelectCard(FMode, FTrump,
                FBuyer.Index, FFlek, FTricks);
        }

        /// <summary>
        /// Sorts only when the SortHands setting is on; some paths call THand.Sort directly
        /// instead.
        /// </summary>
        public void SortHand(THand hand)
        {
            if (Settings.Default.SortHands) hand.Sort(true, true);
        }

        /// <summary>
        /// The menu is disabled while DXMachine animates and enabled again when a card finishes
        /// moving or turning; Delay and TimerTimerMethod toggle it the same way around scheduled
        /// steps.
        /// </summary>
        private void DXMachine_AnimationStart(object sender, EventArgs e)
        {
            desktop.DisableMenu();
        }

        private void DXMachine_CardTurned(object sender, CardEventArgs e)
        {
            desktop.EnableMenu();
        }

        private void DXMachine_CardAnimated(object sender, CardEventArgs e)
        {
            desktop.EnableMenu();
        }

    }
}
