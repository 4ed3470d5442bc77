using System;
using System.Runtime.InteropServices;

namespace DalneLia.Win32
{
    public class WindowsHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>
        /// flags are the FLASHW_* bits (DalneLia.UI.Interface.FlashStatus); a timeout of 0 uses the
        /// cursor blink rate.
        /// </summary>
        public void FlashSpecifiedWindow(IntPtr hwnd, uint flags, uint count, uint timeout)
        {
            var flashInfo = new FLASHWINFO
            {
                cbSize = (uint)Marshal.SizeOf<FLASHWINFO>(),
                hwnd = hwnd,
                dwFlags = flags,
                uCount = count,
                dwTimeout = timeout
            };
            FlashWindowEx(ref flashInfo);
        }
    }
}
