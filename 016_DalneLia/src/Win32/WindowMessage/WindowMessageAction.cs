using System;

namespace DalneLia.Win32.WindowMessage
{
    /// <summary>
    /// A window message to listen for and what answers it: Action gets hWnd, wParam and lParam and
    /// returns the message's result.
    /// </summary>
    public class WindowMessageAction
    {
        public WindowMessageAction(uint wndMsg, Func<IntPtr, IntPtr, IntPtr, IntPtr> action)
        {
            WndMsg = wndMsg;
            Action = action;
        }

        public uint WndMsg { get; }
        public Func<IntPtr, IntPtr, IntPtr, IntPtr> Action { get; }
    }
}
