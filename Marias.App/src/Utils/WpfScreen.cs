namespace Marias.App.Utils
{
    using System;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// The screen that holds a window.
    /// </summary>
    public class WpfScreen
    {
        private readonly System.Windows.Forms.Screen screen;

        private WpfScreen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// A window that has not been shown yet has no handle, and the primary screen is taken.
        /// </summary>
        public static WpfScreen GetScreenFrom(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
                return new WpfScreen(System.Windows.Forms.Screen.PrimaryScreen);
            return new WpfScreen(System.Windows.Forms.Screen.FromHandle(handle));
        }

        /// <summary>
        /// The screen's bounds in device pixels.
        /// </summary>
        public Rect DeviceBounds
        {
            get
            {
                System.Drawing.Rectangle bounds = screen.Bounds;
                return new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }
    }
}
