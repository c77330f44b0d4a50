/*
 * Exposes one shared routed UI command, owned by MariasCommands, with a Czech display text and the
 * name Cascade.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Marias.App
{
    public class MariasCommands
    {
        public static RoutedUICommand CascadeCommand = new RoutedUICommand("Vyložit...", "Cascade", typeof(MariasCommands));
    }
}
