using System;
using System.Collections.Generic;

namespace DalneLia.Win32.WindowMessage
{
    public static class CommonWindowMessageAction
    {
        private const uint WM_QUERYENDSESSION = 0x0011;

        /// <summary>
        /// Answers WM_QUERYENDSESSION with FALSE, so Windows waits and shows the reason set by
        /// SystemHelper.SetShutdownBlockReason.
        /// </summary>
        public static List<WindowMessageAction> GetBlockingWindowsShutdownWMA()
        {
            return new List<WindowMessageAction>
            {
                new WindowMessageAction(WM_QUERYENDSESSION, (hWnd, wParam, lParam) => IntPtr.Zero)
            };
        }
    }
}
