// Stand-in for the card-drawing and animation engine (namespace CardDraw), which is outside code
// that can't be had here. It holds only what the game calls: one WPF Image per card on the canvas,
// shown, hidden, moved, turned and clicked. The felt and the highlight styles are kept, not drawn.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace CardDraw
{
    public delegate void CardEventHandler(object sender, CardEventArgs e);

    public class CardEventArgs : EventArgs
    {
        public CardEventArgs(int cardIndex)
        {
            CardIndex = cardIndex;
        }

        /// <summary>
        /// The card's 0-based index.
        /// </summary>
        public int CardIndex { get; private set; }
    }

    public class CardHighlightStyle
    {
        public TimeSpan FadeIn { get; set; }
        public TimeSpan FadeOut { get; set; }
        public Color InnerColor { get; set; }
        public Color OuterColor { get; set; }
        public Color FillColor { get; set; }
        public Color BorderColor { get; set; }
        public double InnerColorPosition { get; set; }
        public double Radius { get; set; }
        public double Width { get; set; }
    }

    public class CardEngineSetup
    {
        public int CardWidth { get; set; }
        public int CardHeight { get; set; }
        public int CardRadius { get; set; }
        public int CardCount { get; set; }
        public bool FocusHighlight { get; set; }
        public ImageSource[] CardBackImages { get; set; }
        public ImageSource[] CardFaceImages { get; set; }
        public ImageSource[] FeltImages { get; set; }
        public CardHighlightStyle ErrorHighlightStyle { get; set; }
        public CardHighlightStyle HintHighlightStyle { get; set; }
        public CardHighlightStyle FocusHighlightStyle { get; set; }
    }

    /// <summary>
    /// Every MoveCard and TurnCard ends in one MoveFinished or TurnFinished for its card, raised on
    /// the UI thread by the engine's timer after the call has returned. A new move or turn of a
    /// card that is still moving or turning takes over from where the card stands, and the earlier
    /// one raises no event.
    /// </summary>
    public class CardEngine
    {
        private class Card
        {
            public int Index;
            public Image Image;
            public ScaleTransform ScaleTransform = new ScaleTransform(1, 1);
            public RotateTransform RotateTransform = new RotateTransform(0);
            public double Scale = 1;
            public bool Back = true;
        }

        private class Animation
        {
            public Card Card;
            public bool Turn;
            public Point From;
            public Point To;
            public double FromScale;
            public double ToScale;
            public DateTime Start;
            public TimeSpan Duration;
            public bool Turned;
        }

        private readonly CardEngineSetup setup;
        private readonly Card[] cards;
        private readonly List<Animation> animations = new List<Animation>();
        private readonly DispatcherTimer timer;

        public event CardEventHandler CardClick;
        public event CardEventHandler MoveFinished;
        public event CardEventHandler TurnFinished;

        public CardEngine(Canvas canvas, CardEngineSetup setup)
        {
            this.setup = setup;
            timer = new DispatcherTimer(DispatcherPriority.Normal, canvas.Dispatcher);
            timer.Interval = TimeSpan.FromMilliseconds(15);
            timer.Tick += Timer_Tick;

            cards = new Card[setup.CardCount];
            for (int i = 0; i < cards.Length; i++)
            {
                Card card = new Card();
                card.Index = i;
                TransformGroup transforms = new TransformGroup();
                transforms.Children.Add(card.ScaleTransform);
                transforms.Children.Add(card.RotateTransform);
                card.Image = new Image();
                card.Image.Width = setup.CardWidth;
                card.Image.Height = setup.CardHeight;
                card.Image.Stretch = Stretch.Fill;
                card.Image.RenderTransform = transforms;
                card.Image.Visibility = Visibility.Hidden;
                card.Image.MouseLeftButtonDown += (sender, e) => Raise(CardClick, card);
                Canvas.SetLeft(card.Image, 0);
                Canvas.SetTop(card.Image, 0);
                UpdateSide(card);
                canvas.Children.Add(card.Image);
                cards[i] = card;
            }
        }

        /// <summary>
        /// Shows the card; a null argument leaves that property as it is.
        /// </summary>
        public void ShowCard(int index, Point? location, double? scale, double? rotation, int? z, bool? back)
        {
            Card card = cards[index];
            if (location.HasValue) SetLocation(card, location.Value);
            if (scale.HasValue) SetScale(card, scale.Value, scale.Value);
            if (rotation.HasValue) card.RotateTransform.Angle = rotation.Value;
            if (z.HasValue) Panel.SetZIndex(card.Image, z.Value);
            if (back.HasValue && back.Value != card.Back)
            {
                card.Back = back.Value;
                UpdateSide(card);
            }
            card.Image.Visibility = Visibility.Visible;
        }

        public void HideCard(int index)
        {
            cards[index].Image.Visibility = Visibility.Hidden;
        }

        public void MoveCard(int index, Point target, double scale, double? rotation, TimeSpan duration)
        {
            Card card = cards[index];
            if (rotation.HasValue) card.RotateTransform.Angle = rotation.Value;
            Animation animation = Begin(card, false, duration);
            animation.From = new Point(Canvas.GetLeft(card.Image), Canvas.GetTop(card.Image));
            animation.To = target;
            animation.FromScale = card.Scale;
            animation.ToScale = scale;
        }

        /// <summary>
        /// Turns the card to its other side; back, when given, names the side to end on.
        /// </summary>
        public void TurnCard(int index, bool? back, TimeSpan duration)
        {
            Card card = cards[index];
            Animation animation = Begin(card, true, duration);
            animation.Turned = back.HasValue && back.Value == card.Back;
        }

        private Animation Begin(Card card, bool turn, TimeSpan duration)
        {
            animations.RemoveAll(running => running.Card == card && running.Turn == turn);
            Animation animation = new Animation();
            animation.Card = card;
            animation.Turn = turn;
            animation.Start = DateTime.Now;
            animation.Duration = duration;
            animations.Add(animation);
            timer.Start();
            return animation;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            foreach (Animation animation in animations.ToArray())
            {
                // An event raised earlier in this tick may have started a move or turn that took
                // this one over.
                if (!animations.Contains(animation)) continue;
                double progress = 1;
                if (animation.Duration > TimeSpan.Zero)
                    progress = Math.Min(1, (DateTime.Now - animation.Start).TotalMilliseconds / animation.Duration.TotalMilliseconds);
                Apply(animation, progress);
                if (progress >= 1)
                {
                    animations.Remove(animation);
                    Raise(animation.Turn ? TurnFinished : MoveFinished, animation.Card);
                }
            }
            if (animations.Count == 0)
                timer.Stop();
        }

        private void Apply(Animation animation, double progress)
        {
            Card card = animation.Card;
            if (animation.Turn)
            {
                // The card narrows to an edge, shows its other side, and widens again.
                if (progress >= 0.5 && !animation.Turned)
                {
                    animation.Turned = true;
                    card.Back = !card.Back;
                    UpdateSide(card);
                }
                SetScale(card, card.Scale * Math.Abs(1 - 2 * progress), card.Scale);
                return;
            }
            SetLocation(card, new Point(
                animation.From.X + (animation.To.X - animation.From.X) * progress,
                animation.From.Y + (animation.To.Y - animation.From.Y) * progress));
            double scale = animation.FromScale + (animation.ToScale - animation.FromScale) * progress;
            SetScale(card, scale, scale);
        }

        private void SetLocation(Card card, Point location)
        {
            Canvas.SetLeft(card.Image, location.X);
            Canvas.SetTop(card.Image, location.Y);
        }

        private void SetScale(Card card, double scaleX, double scaleY)
        {
            card.Scale = scaleY;
            card.ScaleTransform.ScaleX = scaleX;
            card.ScaleTransform.ScaleY = scaleY;
        }

        private void UpdateSide(Card card)
        {
            card.Image.Source = card.Back ? setup.CardBackImages[0] : setup.CardFaceImages[card.Index];
        }

        private void Raise(CardEventHandler handler, Card card)
        {
            if (handler != null) handler(this, new CardEventArgs(card.Index));
        }
    }
}
