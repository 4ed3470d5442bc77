// Stands in for WinUIEx (NuGet package not served here): WindowEx, the base of 009 MainWindow, with the
// members MainWindow calls, done through the window's AppWindow and user32's GetDpiForWindow.
using System;
using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;
using Windows.Graphics;
using WinRT.Interop;

namespace WinUIEx
{
    /// <summary>
    /// Sizes are in device-independent units (96 per inch), as XAML lays out; the window's DPI turns them
    /// into pixels.
    /// </summary>
    public class WindowEx : Window
    {
        public double Width => AppWindow.Size.Width * 96.0 / GetDpiForWindow();

        public void SetIcon(string iconPath)
        {
            AppWindow.SetIcon(iconPath);
        }

        /// <summary>
        /// 96 at 100% scaling, 192 at 200%.
        /// </summary>
        public uint GetDpiForWindow()
        {
            return NativeMethods.GetDpiForWindow(WindowNative.GetWindowHandle(this));
        }

        public void SetWindowSize(double width, double height)
        {
            var scale = GetDpiForWindow() / 96.0;
            AppWindow.Resize(new SizeInt32((int)(width * scale), (int)(height * scale)));
        }

        public void Hide()
        {
            AppWindow.Hide();
        }

        /// <summary>
        /// Shows the window again and brings it to the front.
        /// </summary>
        public void Show()
        {
            AppWindow.Show(true);
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern uint GetDpiForWindow(IntPtr hwnd);
        }
    }
}
