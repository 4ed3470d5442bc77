// Stands in for the message window of Hardcodet.Wpf.TaskbarNotification (not served): a
// message-only window that receives the notification-area callback messages and reports mouse
// button releases on the icon.
using System;
using System.Runtime.InteropServices;

namespace Hardcodet.Wpf.TaskbarNotification.Interop
{
    public enum MouseEvent
    {
        IconLeftMouseUp,
        IconRightMouseUp
    }

    /// <summary>
    /// The window belongs to the thread that creates the sink; that thread's message loop (the
    /// UI thread's) delivers the callbacks.
    /// </summary>
    public class WindowMessageSink : IDisposable
    {
        // WM_APP + 1.
        public const uint CallbackMessageId = 0x8001;

        private const uint WM_LBUTTONUP = 0x0202;
        private const uint WM_RBUTTONUP = 0x0205;
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        private delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WNDCLASSEX
        {
            public uint cbSize;
            public uint style;
            public IntPtr lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public IntPtr hInstance;
            public IntPtr hIcon;
            public IntPtr hCursor;
            public IntPtr hbrBackground;
            public string lpszMenuName;
            public string lpszClassName;
            public IntPtr hIconSm;
        }

        [DllImport("user32.dll", EntryPoint = "RegisterClassExW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern ushort RegisterClassEx(ref WNDCLASSEX lpwcx);

        [DllImport("user32.dll", EntryPoint = "UnregisterClassW", CharSet = CharSet.Unicode)]
        private static extern bool UnregisterClass(string lpClassName, IntPtr hInstance);

        [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
        private static extern IntPtr DefWindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        // Kept in a field so the collector does not free the delegate Windows calls.
        private readonly WndProc _wndProc;
        private readonly string _className = "TrayIconMessageSink_" + Guid.NewGuid().ToString("N");
        private readonly IntPtr _instance = GetModuleHandle(null);
        private bool _isDisposed;

        public WindowMessageSink()
        {
            _wndProc = OnWindowMessage;
            var windowClass = new WNDCLASSEX
            {
                cbSize = (uint)Marshal.SizeOf<WNDCLASSEX>(),
                lpfnWndProc = Marshal.GetFunctionPointerForDelegate(_wndProc),
                hInstance = _instance,
                lpszClassName = _className
            };
            RegisterClassEx(ref windowClass);
            MessageWindowHandle = CreateWindowEx(0, _className, string.Empty, 0, 0, 0, 0, 0, HWND_MESSAGE, IntPtr.Zero, _instance, IntPtr.Zero);
        }

        public event Action<MouseEvent> MouseEventReceived;

        public IntPtr MessageWindowHandle { get; }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            DestroyWindow(MessageWindowHandle);
            UnregisterClass(_className, _instance);
        }

        private IntPtr OnWindowMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == CallbackMessageId)
            {
                // Under version 4 the low word of lParam holds the mouse message, the high word the
                // icon id; before it lParam is the mouse message alone.
                switch ((uint)lParam.ToInt64() & 0xFFFF)
                {
                    case WM_LBUTTONUP:
                        MouseEventReceived?.Invoke(MouseEvent.IconLeftMouseUp);
                        break;
                    case WM_RBUTTONUP:
                        MouseEventReceived?.Invoke(MouseEvent.IconRightMouseUp);
                        break;
                }
                return IntPtr.Zero;
            }
            return DefWindowProc(hWnd, msg, wParam, lParam);
        }
    }
}
