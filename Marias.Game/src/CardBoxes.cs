/*
 * Card containers that track where each card sits on the table and drive its drawing through
 * DXMachine. TCardBox keeps a 1-based list of TCardBoxItem positions, layers and faces, and the
 * subclasses for hands, tricks, the drop pile, trump, talon and calls differ mainly in how AddCard
 * places a new card. A move copies the item into the target box at its old spot, removes it from
 * the source, then animates it to the position the target assigned, so AddCard must run before the
 * animation. Every box subscribes to DXMachine's global card events and forwards only those for
 * cards it holds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Marias.Game.Properties;

namespace Marias.Game
{
    /// <summary>
    /// Placement of one trick box read from the current settings; CardOff is added to the box
    /// origin for each card the box receives.
    /// </summary>
    public class TTrickBoxSetting
    {
        public int X;
        public int Y;
        public int Z;
        public Point CardOff;

        public TTrickBoxSetting()
        {
        }

        public TTrickBoxSetting(int x, int y, int z, Point cardOff)
        {
            X = x;
            Y = y;
            Z = z;
            CardOff = cardOff;
        }
    };

    /// <summary>
    /// Trick-box values shared by all trick boxes; CardDiv is the half-range of the random jitter
    /// added to each card's position on each axis.
    /// </summary>
    public class TTrickBoxesCommonSetting
    {
        public Point CardDiv = new Point();
        public TTrickBoxCallOff CallOff = new TTrickBoxCallOff();
        public Point CallDiv = new Point();
    };

    /// <summary>
    /// Drop-box placement; CardOff gives one offset per drop slot, and TDropBox picks the slots in
    /// turn.
    /// </summary>
    public class TDropBoxSetting
    {
        public int X;
        public int Y;
        public int Z;
        public Point CardDiv;
        public TDropBoxCardOff CardOff = new TDropBoxCardOff();
    };

    public class TTrumpBoxSetting
    {
        public int Z;
        public TTrumpBoxCoords Coords = new TTrumpBoxCoords();
    };

    public class TTalonBoxSetting
    {
        public int Z;
        public TTrumpBoxCoords Coords = new TTrumpBoxCoords();
        public TTalonBoxCardOff CardOff = new TTalonBoxCardOff();
    };

    /// <summary>
    /// One card's target position, layer, face and scale inside a box; the fields take effect only
    /// when Show, ShowFace or an animation passes them to DXMachine.
    /// </summary>
    public class TCardBoxItem
    {
        public double X;
        public double Y;
        public int Z;
        public int Card;
        public bool Face;
        public double Scale;
        public void Show()
        {
            DXMachine.DrawCard(Card, new Point(X, Y), Face, Z, Scale);
        }
        /// <summary>
        /// ShowFace also re-applies the layer, while ShowBack leaves the current layer as it is.
        /// </summary>
        public void ShowFace()
        {
            Face = true;
            DXMachine.SetZ(Card, Z);
            DXMachine.SetFace(Card, true);
        }
        public void ShowBack()
        {
            Face = false;
            DXMachine.SetFace(Card, false);
        }
        public void Hide()
        {
            DXMachine.HideCard(Card);
        }
    };

    public class TCardBox
    {
        /// <summary>
        /// Indexed from 1 to Count throughout this file.
        /// </summary>
        public ListOf<TCardBoxItem> Cards = new ListOf<TCardBoxItem>();
        public double X;
        public double Y;
        public int Z;
        public double Scale;
        public event CardEventHandler CardAnimated;
        public event CardEventHandler CardTurned;

        /// <summary>
        /// Each box subscribes to the global DXMachine events here, and the handlers below filter
        /// them by whether the card is in this box.
        /// </summary>
        public TCardBox()
        {
            Scale = 1;
            DXMachine.CardAnimated += DXMachine_CardAnimated;
            DXMachine.CardTurned += DXMachine_CardTurned;
        }

        /// <summary>
        /// The new card is face down at layer Z plus the number of cards already held, so the first
        /// card gets Z and the second Z + 1.
        /// </summary>
        public virtual void AddCard(int ACard)
        {
            TCardBoxItem LItem = new TCardBoxItem();
            LItem.Card = ACard;
            LItem.Face = false;
            LItem.Z = Z + Cards.Count;
            LItem.Scale = Scale;
            Cards.Add(LItem);
        }

        /// <summary>
        /// Copies the source item's coordinates and face, so the card starts where it was in the
        /// previous box; the layer and scale come from this box. Subclasses then change X and Y to
        /// set the target that the later animation moves to.
        /// </summary>
        public virtual void AddCard(TCardBoxItem ACard)
        {
            TCardBoxItem LItem = new TCardBoxItem();
            LItem.X = ACard.X;
            LItem.Y = ACard.Y;
            LItem.Z = Z + Cards.Count;
            LItem.Card = ACard.Card;
            LItem.Face = ACard.Face;
            LItem.Scale = Scale;
            Cards.Add(LItem);
        }

        public void DeleteCard(int ACard)
        {
            Cards.Remove(GetIndex(ACard) - 1);
        }

        /// <summary>
        /// Returns the 1-based position of the card, or 0 when it is absent; if the card appears
        /// twice, the last match wins.
        /// </summary>
        public int GetIndex(int ACard)
        {
            int LResult = 0;
            for (int i = 1; i <= Cards.Count; i++)
                if (Cards[i].Card == ACard)
                    LResult = i;
            return LResult;
        }

        public TCardBoxItem GetCards(int Index)
        {
            return Cards[Index];
        }

        /// <summary>
        /// Forwards the event with this box as sender only when the card belongs to this box, so
        /// listeners on different boxes don't see each other's cards.
        /// </summary>
        protected void DXMachine_CardAnimated(object sender, CardEventArgs e)
        {
            if (GetIndex(e.Card) > 0)
                if (CardAnimated != null)
                    CardAnimated(this, e);
        }

        void DXMachine_CardTurned(object sender, CardEventArgs e)
        {
            if (GetIndex(e.Card) > 0)
                if (CardTurned != null)
                    CardTurned(this, e);
        }

        public void AnimateCardSync(int ACard)
        {
            AnimateCardSync(ACard, false);
        }

        public void TurnCard(int ACard)
        {
            TCardBoxItem LBoxItem = Cards[GetIndex(ACard)];
            DXMachine.TurnCard(LBoxItem.Card, 200);
        }

        /// <summary>
        /// Animates the card to its stored X, Y and scale. The duration depends on the Speed
        /// setting, which must be 0 or 1: Speed 1 gives 250, halved to 125 when quick.
        /// </summary>
        public void AnimateCardSync(int ACard, bool quick)
        {
            int[] time = new[] { 100, 250 };
            TCardBoxItem LBoxItem = Cards[GetIndex(ACard)];
            int t = time[Settings.Default.Speed];
            if (quick) t /= 2;
            DXMachine.AnimateCardSync(LBoxItem.Card, new Point(LBoxItem.X, LBoxItem.Y), LBoxItem.Scale, t);
        }

        /// <summary>
        /// Order matters: the target copies the item before it is removed here, and only then does
        /// the target animate it. With no target box, the card is animated back to its place in
        /// this box.
        /// </summary>
        public void MoveCard(int ACard, TCardBox ABox)
        {
            if (ABox != null)
            {
                ABox.AddCard(Cards[GetIndex(ACard)]);
                DeleteCard(ACard);
                ABox.AnimateCardSync(ACard);
            }
            else
                AnimateCardSync(ACard);
        }

        public void MoveCardSync(int ACard, TCardBox ABox)
        {
            if (ABox != null)
            {
                ABox.AddCard(Cards[GetIndex(ACard)]);
                DeleteCard(ACard);
                ABox.AnimateCardSync(ACard);
            }
            else
                AnimateCardSync(ACard);
        }

        public void Show()
        {
            for (int i = 1; i <= Cards.Count; i++)
                Cards[i].Show();
        }

        public void ShowFaces()
        {
            for (int i = 1; i <= Cards.Count; i++)
                Cards[i].ShowFace();
        }

        /// <summary>
        /// Only clears the face flag on each item and redraws, so every card is drawn showing its
        /// back.
        /// </summary>
        public void ShowBacks()
        {
            for (int i = 1; i <= Cards.Count; i++)
                Cards[i].Face = false;
            Show();
        }

        public void Hide()
        {
            for (int i = 1; i <= Cards.Count; i++)
                Cards[i].Hide();
        }

        public virtual void Init()
        {
            Cards.Clear();
        }

        /// <summary>
        /// Layers are pushed first so cards overlap correctly while they move.
        /// </summary>
        public void AnimateSync()
        {
            UpdateLayers();
            for (int i = 1; i <= Cards.Count; i++)
                AnimateCardSync(Cards[i].Card);
        }

        public void UpdateLayers()
        {
            for (int i = 1; i <= Cards.Count; i++)
                DXMachine.SetZ(Cards[i].Card, Cards[i].Z);
        }
    };

    /// <summary>
    /// A row of cards laid out along a direction; Dir scales the spread on each axis and Width is
    /// the length of the row.
    /// </summary>
    public class THandBox : TCardBox
    {
        public Point Dir;
        public int Width;

        public THandBox()
        {
        }

        /// <summary>
        /// Reads its placement from the HandBoxes settings at the given slot.
        /// </summary>
        public THandBox(int AIndex)
        {
            X = Boxes.CurrentSettings.HandBoxes[AIndex].X;
            Y = Boxes.CurrentSettings.HandBoxes[AIndex].Y;
            Z = Boxes.CurrentSettings.HandBoxes[AIndex].Z;
            Dir = Boxes.CurrentSettings.HandBoxes[AIndex].Dir;
            Width = Boxes.CurrentSettings.HandBoxes[AIndex].Width;
        }

        /// <summary>
        /// Spreads the cards evenly along Dir across Width, so the first card sits at X,Y and the
        /// last ends one card size short of Width. For example, with Width 400, card width 100 and
        /// 4 cards, the step is 300/3 = 100. A single card sits at X,Y.
        /// </summary>
        public void UpdateCards()
        {
            double xx = ((Dir.X * (Width - Boxes.CurrentSettings.CARD_WIDTH)) / Math.Max(Cards.Count - 1, 1));
            double yy = ((Dir.Y * (Width - Boxes.CurrentSettings.CARD_HEIGHT)) / Math.Max(Cards.Count - 1, 1));
            for (int i = 1; i <= Cards.Count; i++)
            {
                Cards[i].X = (int)Math.Round(X + (i - 1) * xx);
                Cards[i].Y = (int)Math.Round(Y + (i - 1) * yy);
                Cards[i].Z = Z + i;
            }
        }

        /// <summary>
        /// Works like UpdateCards, except that when the even step would exceed a card size, the
        /// step is capped at 0.8 of the card and the row is centred instead of stretched. For
        /// example, Width 800, card width 100 and 3 cards give a step of 350, capped to 80; the
        /// first card then sits at X + round(400 - 80 - 50) = X + 270. The sign factor keeps the
        /// row's direction. The method ends by animating every card.
        /// </summary>
        public void AnimateCascade()
        {
            double xx = ((Dir.X * (Width - Boxes.CurrentSettings.CARD_WIDTH)) / Math.Max(Cards.Count - 1, 1));
            double yy = ((Dir.Y * (Width - Boxes.CurrentSettings.CARD_HEIGHT)) / Math.Max(Cards.Count - 1, 1));
            double dx = X;
            double dy = Y;
            if (Math.Abs(xx) > Boxes.CurrentSettings.CARD_WIDTH)
            {
                xx = Math.Abs(xx) / xx * Boxes.CurrentSettings.CARD_WIDTH * 0.8;
                dx = X + Math.Abs(xx) / xx * Math.Round((Width / 2) - (Cards.Count - 1) * Math.Abs(xx) / 2 - Boxes.CurrentSettings.CARD_WIDTH / 2);
            }
            if (Math.Abs(yy) > Boxes.CurrentSettings.CARD_HEIGHT)
            {
                // The vertical start is shifted by half the capped spread.
                yy = Math.Abs(yy) / yy * Boxes.CurrentSettings.CARD_HEIGHT * 0.8;
                dy = Y + (Cards.Count - 1) * yy / 2;
            }
            for (int i = 1; i <= Cards.Count; i++)
            {
                Cards[i].X = (int)Math.Round(dx + (i - 1) * xx);
                Cards[i].Y = (int)Math.Round(dy + (i - 1) * yy);
                Cards[i].Z = Z + i;
            }
            AnimateSync();
        }

        public void DropCard(int ACard, TDropBox ADropBox)
        {
            MoveCard(ACard, ADropBox);
        }

        /// <summary>
        /// Moves the card from the hand into the call box through AddCall, then animates it there.
        /// </summary>
        public void DropCall(int ACard, TCallBox ACallBox)
        {
            ACallBox.AddCall(Cards[GetIndex(ACard)]);
            DeleteCard(ACard);
            ACallBox.AnimateCardSync(ACard);
        }

        /// <summary>
        /// Rebuilds the list from the hand's cards, then lays them out.
        /// </summary>
        public void TakeCards(THand AHand)
        {
            Cards.Clear();
            for (int i = 1; i <= AHand.Count; i++)
                AddCard(AHand.Cards[i]);
            UpdateCards();
        }
    };

    public class TCompHandBox : THandBox
    {
        /// <summary>
        /// Computer hands use the settings slot after the given index and are drawn at 0.4 scale.
        /// </summary>
        public TCompHandBox(int AIndex)
            : base(AIndex + 1)
        {
            Scale = 0.4;
        }
    };

    /// <summary>
    /// The player's hand; it reports clicks on its own cards and on FTrump, a card that may already
    /// have left the hand.
    /// </summary>
    public class THumanHandBox : THandBox
    {
        public int FTrump;
        public event CardEventHandler CardClick;

        /// <summary>
        /// Uses settings slot 1.
        /// </summary>
        public THumanHandBox()
            : base(1)
        {
            DXMachine.CardClick += DXMachine_CardClick;
        }

        /// <summary>
        /// Resets only the trump card.
        /// </summary>
        public override void Init()
        {
            FTrump = 0;
        }

        void DXMachine_CardClick(object sender, CardEventArgs e)
        {
            if ((GetIndex(e.Card) > 0) || (e.Card == FTrump))
                if (CardClick != null)
                    CardClick(this, new CardEventArgs(e.Card));
        }

        /// <summary>
        /// Turns the first seven cards face up and redraws them, so the hand must hold at least
        /// seven cards.
        /// </summary>
        public void ShowTrumpSelection()
        {
            for (int i = 1; i <= 7; i++)
                Cards[i].Face = true;
            Show();
        }

        /// <summary>
        /// Raises the card by 20 only from the resting row Y, so selecting it twice does not lift
        /// it further; UnselectCard lowers a card only when it is raised.
        /// </summary>
        public void SelectCard(int ACard)
        {
            TCardBoxItem LBoxItem = Cards[GetIndex(ACard)];
            if (LBoxItem.Y == Y)
                LBoxItem.Y = LBoxItem.Y - 20;
            AnimateCardSync(ACard, true);
        }

        public void UnselectCard(int ACard)

        {
            TCardBoxItem LBoxItem = Cards[GetIndex(ACard)];
            if (LBoxItem.Y < Y)
                LBoxItem.Y = LBoxItem.Y + 20;
            AnimateCardSync(ACard, true);
        }

        public void UnselectAll()
        {
            for (int i = 1; i <= Cards.Count; i++)
                UnselectCard(Cards[i].Card);
        }

        /// <summary>
        /// Once the hand holds more than 8 cards, the row is laid out again so the extra cards fit
        /// within Width.
        /// </summary>
        public override void AddCard(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            if (Cards.Count > 8) UpdateCards();
        }
    };

    /// <summary>
    /// Holds the cards a player has won; each arrives face down near the box.
    /// </summary>
    public class TTrickBox : TCardBox
    {
        public int FIndex;
        public string FNameText;
        public string FGameInfoText;
        public bool FHatter;
        public Point CardOff = new Point();
        public Point CardDiv = new Point();
        public Point CallDiv = new Point();
        public TTrickBoxCallOff CallOff = new TTrickBoxCallOff();

        public TTrickBox()
        {
        }

        public TTrickBox(int AIndex)
        {
            FIndex = AIndex;
            X = Boxes.CurrentSettings.TrickBoxes[AIndex].X;
            Y = Boxes.CurrentSettings.TrickBoxes[AIndex].Y;
            Z = Boxes.CurrentSettings.TrickBoxes[AIndex].Z;
            CardOff = Boxes.CurrentSettings.TrickBoxes[AIndex].CardOff;
            CardDiv = Boxes.CurrentSettings.TrickBoxesCommon.CardDiv;
            CallOff = Boxes.CurrentSettings.TrickBoxesCommon.CallOff;
            CallDiv = Boxes.CurrentSettings.TrickBoxesCommon.CallDiv;
            Init();
        }

        public bool Hatter
        {
            get { return FHatter; }
            set { FHatter = value; }
        }

        /// <summary>
        /// The card is first drawn face down at its source spot, then given its target: the origin
        /// plus CardOff plus a random jitter of up to CardDiv on each axis. The later animation
        /// moves it there.
        /// </summary>
        public override void AddCard(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            Cards[Cards.Count].Face = false;
            Cards[Cards.Count].X = ACard.X;
            Cards[Cards.Count].Y = ACard.Y;
            Cards[Cards.Count].Show();
            Cards[Cards.Count].X = (X + CardOff.X + Global.GetRand((int)-CardDiv.X, (int)CardDiv.X));
            Cards[Cards.Count].Y = (Y + CardOff.Y + Global.GetRand((int)-CardDiv.Y, (int)CardDiv.Y));
        }

        public override void Init()
        {
            base.Init();
            FGameInfoText = "";
            FHatter = false;
            DrawLabels();
        }

        public void DrawLabels()
        {
            if (FHatter)
            {
            }
            else
            {
            }
        }

        public string GameInfoText
        {
            get { return FGameInfoText; }
            set
            {
                FGameInfoText = value;
                DrawLabels();
            }
        }

        public void SetNameText(string Value)
        {
            FNameText = Value;
            DrawLabels();
        }

        public void SetHatter(bool Value)
        {
            FHatter = Value;
            DrawLabels();
        }
    };

    /// <summary>
    /// The central pile where played cards lie face up, each in one of three slots taken in turn,
    /// starting from First.
    /// </summary>
    public class TDropBox : TCardBox
    {
        TDropBoxCardOff CardOff = new TDropBoxCardOff();
        Point CardDiv;
        /// <summary>
        /// FFirst is the starting slot; FCurrent is the slot for the next card.
        /// </summary>
        int FFirst;
        int FCurrent;

        public TDropBox()
        {
            X = Boxes.CurrentSettings.DropBox.X;
            Y = Boxes.CurrentSettings.DropBox.Y;
            Z = Boxes.CurrentSettings.DropBox.Z;
            CardOff = Boxes.CurrentSettings.DropBox.CardOff;
            CardDiv = Boxes.CurrentSettings.DropBox.CardDiv;
        }

        public int First
        {
            get { return FFirst; }
            set { SetFirst(value); }
        }

        /// <summary>
        /// The card is shown face up at its source spot, then placed at the current slot's offset
        /// plus jitter. The slot then advances cyclically: 1 to 2, 2 to 3, 3 to 1, and 0 to 1.
        /// </summary>
        public override void AddCard(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            Cards[Cards.Count].Face = true;
            Cards[Cards.Count].Z = Z + Cards.Count;
            Cards[Cards.Count].ShowFace();
            Cards[Cards.Count].X = (X + CardOff[FCurrent].X + Global.GetRand((int)-CardDiv.X, (int)CardDiv.X));
            Cards[Cards.Count].Y = (Y + CardOff[FCurrent].Y + Global.GetRand((int)-CardDiv.Y, (int)CardDiv.Y));
            FCurrent = (FCurrent % 3) + 1;
        }

        /// <summary>
        /// Advances the slot without adding a card, so that slot stays empty.
        /// </summary>
        public void AddCall()
        {
            FCurrent = (FCurrent % 3) + 1;
        }

        /// <summary>
        /// Moves the cards from last to first into the trick box.
        /// </summary>
        public void SendTrick(TTrickBox ATrickBox)
        {
            // With an empty drop box, the trick box's last card is re-animated instead.
            if (Cards.Count == 0)
            {
                ATrickBox.AnimateCardSync(ATrickBox.Cards[ATrickBox.Cards.Count].Card);
            }
            else
                for (int i = Cards.Count; i >= 1; i--)
                    MoveCardSync(Cards[i].Card, ATrickBox);
        }

        /// <summary>
        /// Setting First also resets the current slot, so it must come before the first AddCard of
        /// a trick.
        /// </summary>
        public void SetFirst(int Value)
        {
            FFirst = Value;
            FCurrent = FFirst;
        }
    };

    /// <summary>
    /// The shown trump card, placed according to Hatter.
    /// </summary>
    public class TTrumpBox : TCardBox
    {
        int hatter;
        public TTrumpBox()
        {
            // Hatter is set through SetHatter, which also loads the coordinates for slot 1.
            Hatter = 1;
            Z = Boxes.CurrentSettings.TrumpBox.Z;
        }

        public int Hatter
        {
            get { return hatter; }
            set { SetHatter(value); }
        }

        /// <summary>
        /// With Hatter 1 the card is drawn face up; otherwise it is shown from the back. In both
        /// cases its target is the box origin.
        /// </summary>
        public override void AddCard(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            Cards[Cards.Count].Face = true;
            Cards[Cards.Count].Z = Z + Cards.Count;
            if (Hatter == 1)
                Cards[Cards.Count].Show();
            else
                Cards[Cards.Count].ShowBack();
            Cards[Cards.Count].X = X;
            Cards[Cards.Count].Y = Y;
        }

        /// <summary>
        /// Moves the box origin to the coordinates stored for this slot; cards already held keep
        /// their own X and Y.
        /// </summary>
        public void SetHatter(int value)
        {
            hatter = value;
            X = Boxes.CurrentSettings.TrumpBox.Coords[Hatter].X;
            Y = Boxes.CurrentSettings.TrumpBox.Coords[Hatter].Y;
        }
    };

    /// <summary>
    /// The talon: cards lie face down, and the nth card is offset by CardOff[n].
    /// </summary>
    public class TTalonBox : TCardBox
    {
        public TTalonBoxCardOff CardOff = new TTalonBoxCardOff();
        int hatter;

        public TTalonBox()
        {
            Hatter = 1;
            Z = Boxes.CurrentSettings.TalonBox.Z;
            CardOff = Boxes.CurrentSettings.TalonBox.CardOff;
        }

        public int Hatter
        {
            get { return hatter; }
            set { SetHatter(value); }
        }

        public override void AddCard(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            Cards[Cards.Count].Face = false;
            Cards[Cards.Count].Z = Z + Cards.Count;
            Cards[Cards.Count].Show();
            Cards[Cards.Count].X = X + CardOff[Cards.Count].X;
            Cards[Cards.Count].Y = Y + CardOff[Cards.Count].Y;
        }

        public void SetHatter(int Value)
        {
            hatter = Value;
            X = Boxes.CurrentSettings.TalonBox.Coords[Hatter].X;
            Y = Boxes.CurrentSettings.TalonBox.Coords[Hatter].Y;
        }
    };

    /// <summary>
    /// A row of small face-up call cards; direction multiplies the 40-unit spacing, so its sign
    /// sets which way the row grows.
    /// </summary>
    public class TCallBox : TCardBox
    {
        int Calls = 0;
        int direction;
        public TCallBox()
        {
        }

        public TCallBox(int x, int y, int direction)
        {
            X = x;
            Y = y;
            this.direction = direction;
        }

        /// <summary>
        /// Resets the call counter along with the list, so the next call starts at X again.
        /// </summary>
        public override void Init()
        {
            base.Init();
            Calls = 0;
        }

        /// <summary>
        /// Calls counts the cards added here, and the nth call sits at X + (n - 1) * 40 *
        /// direction, so the third call with direction -1 lands at X - 80.
        /// </summary>
        public void AddCall(TCardBoxItem ACard)
        {
            base.AddCard(ACard);
            Calls++;
            Cards[Cards.Count].Face = true;
            Cards[Cards.Count].Scale = 0.35;
            Cards[Cards.Count].ShowFace();
            Cards[Cards.Count].X = X + (Calls - 1) * 40 * direction;
            Cards[Cards.Count].Y = Y;
        }
    };

    /// <summary>
    /// Carries the card number for DXMachine and box events.
    /// </summary>
    public class CardEventArgs
    {
        public int Card;
        public CardEventArgs(int card)
        {
            Card = card;
        }
    };
}
