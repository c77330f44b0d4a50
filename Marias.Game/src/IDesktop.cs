/*
 * Declares what the game logic needs from its host window: three named buttons, three
 * image-and-label bubble pairs, menu toggling, card engine recreation, showing or hiding the game,
 * and a history log.
 */
using System;
using System.Windows.Controls;

namespace Marias.Game
{
    public enum WindowSize { Small, Large }; 

    public interface IDesktop
    {
        Button TrumpButton { get; }
        Button TalonButton { get; }
        Button BadButton { get; }
        Image BubbleImage1 { get; }
        Image BubbleImage2 { get; }
        Image BubbleImage3 { get; }
        Label BubbleLabel1 { get; }
        Label BubbleLabel2 { get; }
        Label BubbleLabel3 { get; }

        void DisableMenu();
        void EnableMenu();
        bool NeedsToRecreateCardEngine { get; set; }
        void RecreateCardEngine();

        void HideGame();
        void HideDialogs();
        /// <summary>
        /// suitIndex is nullable, so a game can be shown with no suit given.
        /// </summary>
        void ShowGame(TGameMode gameMode, int buyerIndex, Nullable<int> suitIndex);
        IHistory History { get; }
    }

    public delegate void CardEventHandler(object sender, CardEventArgs e);
}
