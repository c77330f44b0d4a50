/*
 * Wraps a CardDraw CardEngine behind static methods and events that count cards from 1, while the
 * engine counts from 0. Every call subtracts 1 from the card number before it reaches the engine,
 * and every forwarded engine event adds 1 back. The CardEngine property must be set before any
 * draw call, because the methods use the stored engine directly. Setting it also wires the
 * engine's click, move and turn events to the static events here. The animating calls raise
 * AnimationStart before they start the engine work.
 */
using CardDraw;
using Marias.Game.Properties;
using System;
using System.Windows;

namespace Marias.Game {
    /// <summary>
    /// provides access to the animation engine
    /// </summary>
    public class DXMachine {

        public static event CardEventHandler CardAnimated;
        public static event CardEventHandler CardClick;
        public static event CardEventHandler CardTurned;
        public static event EventHandler AnimationStart;

        private static CardEngine cardEngine;
        /// <summary>
        /// Every assignment attaches the three handlers to the new engine; no handler is detached
        /// here.
        /// </summary>
        public static CardEngine CardEngine {
            get {
                return cardEngine;
            }
            set {
                cardEngine = value;
                CardEngine.CardClick += new CardDraw.CardEventHandler(CardEngine_CardClick);
                CardEngine.MoveFinished += new CardDraw.CardEventHandler(CardEngine_MoveFinished);
                CardEngine.TurnFinished += new CardDraw.CardEventHandler(CardEngine_TurnFinished);
            }
        }

        /// <summary>
        /// raises the CardAnimated event
        /// </summary>
        private static void CardEngine_MoveFinished(object sender, CardDraw.CardEventArgs e) {
            // Forwarded with a null sender, unlike CardClick, which passes the engine's sender on.
            if (CardAnimated != null) CardAnimated(null, new CardEventArgs(e.CardIndex + 1));
        }

        /// <summary>
        /// raises the CardTurned event
        /// </summary>
        private static void CardEngine_TurnFinished(object sender, CardDraw.CardEventArgs e) {
            if (CardTurned != null) CardTurned(null, new CardEventArgs(e.CardIndex + 1));
        }

        private static int RandomRotation() {
            int result = Global.GetRand(-3, 5);
            // Any result of 0 or less is moved one step further down, so the angle is never 0: 0
            // becomes -1 and -3 becomes -4.
            if (result <= 0) result--;
            return result;
        }

        /// <summary>
        /// shows a card
        /// </summary>
        /// <param name="card">card index, 1-based</param>
        public static void DrawCard(int card, Point? location, bool face, int z, double scale) {
            bool enableRotation = Settings.Default.EnableRotation;
            // When rotation is enabled and a location was given, the card also gets a vertical
            // jitter of GetRand(-2, 3) multiplied by scale.
            if (enableRotation && location.HasValue) location = new Point(location.Value.X, location.Value.Y + Global.GetRand(-2, 3) * scale);
            // Face-up is passed to the engine inverted, and the rotation is 0 when the setting is
            // off.
            CardEngine.ShowCard(card - 1, location, scale, enableRotation ? RandomRotation() : 0, z, !face);
        }

        public static void HideCard(int card) {
            CardEngine.HideCard(card - 1);
        }

        public static void AnimateCardSync(int card, Point targetLocation, double targetScale, int durationInmillis) {
            OnAnimationStart();
            // Raises AnimationStart before the engine call is made, so listeners are told before
            // the move begins.
            cardEngine.MoveCard(card - 1, targetLocation, targetScale, null, TimeSpan.FromMilliseconds(durationInmillis));
        }

        public static void SetZ(int card, int z) {
            // Only z is supplied and the other ShowCard arguments are null; SetFace and SetScale
            // follow the same pattern, each with one non-null argument.
            cardEngine.ShowCard(card - 1, null, null, null, z, null);
        }

        public static void SetFace(int card, bool face) {
            cardEngine.ShowCard(card - 1, null, null, null, null, !face);
        }

        /// <summary>
        /// raises the CardClick event
        /// </summary>
        private static void CardEngine_CardClick(object sender, CardDraw.CardEventArgs e) {
            if (CardClick != null) CardClick(sender, new CardEventArgs(e.CardIndex + 1));
        }

        internal static void SetScale(int card, double scale) {
            cardEngine.ShowCard(card - 1, null, scale, null, null, null);
        }

        internal static void TurnCard(int card, int millis) {
            // Like AnimateCardSync, it announces the animation before calling the engine.
            OnAnimationStart();
            cardEngine.TurnCard(card - 1, null, TimeSpan.FromMilliseconds(millis));
        }

        private static void OnAnimationStart() {
            if (AnimationStart != null) AnimationStart(null, new EventArgs());
        }
    }
}
