using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DalneLia.Win32.WindowMessage
{
    /// <summary>
    /// Subclasses one window: listened messages are answered by their action, all others go on to
    /// the window's own procedure.
    /// </summary>
    public static class WindowMessageHelper
    {
        private const int GWLP_WNDPROC = -4;

        private delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private static readonly ConcurrentDictionary<uint, WindowMessageAction> _listeningMessages = new();
        // Kept in a field so the collector does not free the delegate Windows calls.
        private static WndProc _wndProc;
        private static IntPtr _originalWndProc;

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongW", SetLastError = true)]
        private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "CallWindowProcW")]
        private static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static void RegisterWndProc(IntPtr hWnd)
        {
            _wndProc = HandleMessage;
            var newWndProc = Marshal.GetFunctionPointerForDelegate(_wndProc);
            _originalWndProc = IntPtr.Size == 8
                ? SetWindowLongPtr64(hWnd, GWLP_WNDPROC, newWndProc)
                : SetWindowLong32(hWnd, GWLP_WNDPROC, newWndProc);
        }

        /// <summary>
        /// A message already listened for gets the new action.
        /// </summary>
        public static void SetListeningWindowMessage(IEnumerable<WindowMessageAction> windowMessageActions)
        {
            foreach (var windowMessageAction in windowMessageActions)
            {
                _listeningMessages[windowMessageAction.WndMsg] = windowMessageAction;
            }
        }

        public static void RemoveListeningWindowMessageFromList(uint wndMsg)
        {
            _listeningMessages.TryRemove(wndMsg, out _);
        }

        private static IntPtr HandleMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            if (_listeningMessages.TryGetValue(msg, out var windowMessageAction))
            {
                return windowMessageAction.Action(hWnd, wParam, lParam);
            }
            return CallWindowProc(_originalWndProc, hWnd, msg, wParam, lParam);
        }
    }
}
