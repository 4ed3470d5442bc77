// Stands in for the notification-area interop types of Hardcodet.Wpf.TaskbarNotification (not
// served): NOTIFYICONDATAW and the NIM_*/NIF_* values, as Shell_NotifyIcon takes them.
using System;
using System.Runtime.InteropServices;

namespace Hardcodet.Wpf.TaskbarNotification.Interop
{
    /// <summary>
    /// The NIM_* command of a Shell_NotifyIcon call.
    /// </summary>
    public enum NotifyCommand : uint
    {
        Add = 0,
        Modify = 1,
        Delete = 2,
        SetVersion = 4
    }

    /// <summary>
    /// The NIF_* bits saying which members of NotifyIconData a call uses.
    /// </summary>
    [Flags]
    public enum IconDataMembers : uint
    {
        Message = 0x01,
        Icon = 0x02,
        Tip = 0x04,
        // NIF_SHOWTIP: keep the standard tooltip under version 4.
        UseLegacyToolTips = 0x80
    }

    /// <summary>
    /// NOTIFYICONDATAW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NotifyIconData
    {
        public uint cbSize;
        public IntPtr WindowHandle;
        public uint TaskbarIconId;
        public IconDataMembers ValidMembers;
        public uint CallbackMessageId;
        public IntPtr IconHandle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ToolTipText;
        public uint IconState;
        public uint StateMask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string BalloonText;
        public uint VersionOrTimeout;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string BalloonTitle;
        public uint BalloonFlags;
        public Guid TaskbarIconGuid;
        public IntPtr CustomBalloonIconHandle;

        /// <summary>
        /// Data for one icon whose clicks are posted to the window handle as
        /// WindowMessageSink.CallbackMessageId; the icon is loaded from iconFile when one is given.
        /// </summary>
        public static NotifyIconData CreateDefault(IntPtr handle, string iconFile)
        {
            return new NotifyIconData
            {
                cbSize = (uint)Marshal.SizeOf<NotifyIconData>(),
                WindowHandle = handle,
                TaskbarIconId = 0,
                CallbackMessageId = WindowMessageSink.CallbackMessageId,
                IconHandle = string.IsNullOrEmpty(iconFile)
                    ? IntPtr.Zero
                    : PInvoke.User32.LoadImage(IntPtr.Zero, iconFile.ToCharArray(), PInvoke.User32.ImageType.IMAGE_ICON, 16, 16, PInvoke.User32.LoadImageFlags.LR_LOADFROMFILE),
                ToolTipText = string.Empty,
                BalloonText = string.Empty,
                BalloonTitle = string.Empty,
                ValidMembers = IconDataMembers.Message | IconDataMembers.Icon | IconDataMembers.Tip
            };
        }
    }
}
