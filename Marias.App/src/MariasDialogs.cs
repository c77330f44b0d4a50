/*
 * Static helpers that show the main window's modal question and billing dialogs over canvas1 and
 * hand their answers back to the game code. The static MainWindow field must be assigned before
 * any method here runs, because every call reaches its dialog controls through it.
 */
#pragma warning disable 1591

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Marias.Game;
using System.Collections.Generic;

namespace Marias.App
{
    class MariasDialogs
    {
        public static MainWindow MainWindow;

        public static bool SuitQuestion()
        {
            // Only a dialog result of 0 counts as yes.
            int dres = MainWindow.suitQ.ShowHandlerDialog(MainWindow.canvas1);
            return dres == 0;
        }

        public static int BadQuestion()
        {
            return MainWindow.badQ.ShowHandlerDialog(MainWindow.canvas1);
        }

        public static void FlekBadQuestion(TGameMode mode, TGameFlek flek, bool qg, ref bool fg, ref bool durch)
        {
            // The ref arguments are passed on as out, so whatever the caller put in them is
            // overwritten by the dialog's answers.
            MainWindow.flekBadQ.ShowHandlerDialog(MainWindow.canvas1, mode, flek, qg, out fg, out durch);
        }

        public static void FlekQuestion(TGameMode mode, TGameFlek flek, bool qg, bool q7, ref bool fg, ref bool f7, ref bool a7, ref bool a100)
        {
            MainWindow.flekQ.ShowHandlerDialog(MainWindow.canvas1, mode, flek, qg, q7, out fg, out f7, out a7, out a100);
        }

        public static int GoodQuestion(out bool payOffer)
        {
            var ret = MainWindow.goodQ.ShowHandlerDialog(MainWindow.canvas1);
            // PayOffer is read from the dialog after ShowHandlerDialog returns, so it reflects the
            // choice just made.
            payOffer = MainWindow.goodQ.PayOffer;
            return ret;
        }

        public static bool BillAndContinue(TGameMode mode, int trumpSuit, int buyer, TGameFlek flek, TTricks tricks, TPlayers players, List<PlayerStats> stats, bool isCaught, bool isSkipped, bool isCascade)
        {
            // The main menu is disabled while the bill is on screen and enabled again once the
            // dialog returns its continue decision.
            MainWindow.menu1.IsEnabled = false;
            var res = MainWindow.billForm.ShowHandlerDialog(MainWindow.canvas1, MainWindow, mode, trumpSuit, buyer, flek, tricks, players, stats, isCaught, isSkipped,isCascade);
            MainWindow.menu1.IsEnabled = true;
            return res;
        }
    }
}
