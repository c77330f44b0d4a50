/*
 * Declares a log for one game's events: dealt hands, tricks, the talon, cascades and trump
 * choices.
 */
using System.Windows;

namespace Marias.Game
{
    public interface IHistory
    {
        void Init();
        void LogHand(int position, int player, THand hand);
        void LogHands(int buyer, TPlayers players);
        void LogTrick(int number, TTrick trick);
        void LogTalon(int player, TTalon talon);
        void LogCascade(int player);
        void LogTrump(int player, int trump);
    }
}
