/*
 * Shows an icon in the Windows notification area and passes left and right mouse-button releases
 * on it to optional callbacks. The sink's hidden message window is put into the icon data at
 * construction, so the shell's messages for the icon reach that sink. ShowTrayIcon adds the icon
 * and subscribes to the sink's mouse events, and HideTrayIcon deletes the icon and unsubscribes.
 * Setting IconFile or ToolTip sends a Modify that names only the changed member. One
 * NotifyIconData struct is shared by every shell call, and each call overwrites its ValidMembers
 * flags.
 */
using System;

using Hardcodet.Wpf.TaskbarNotification.Interop;

using PInvoke;

namespace DalneLia.TrayIcon
{
    public class WindowsTrayIcon : IWindowsTrayIcon, IDisposable
    {
        /// <summary>
        /// This static lock serializes Shell_NotifyIcon calls across all instances, while
        /// _lockObject guards only this instance's created flag.
        /// </summary>
        private static readonly object _syncRoot = new();
        private NotifyIconData _iconData;
        /// <summary>
        /// Set only after Add succeeds, so repeated Show or Hide calls do nothing.
        /// </summary>
        private bool _isTaskbarIconCreated;
        private readonly object _lockObject = new();
        private readonly WindowMessageSink _messageSink = new();
        private string _toolTip = string.Empty;
        private string _iconFile = string.Empty;

        public WindowsTrayIcon()
        {
            _iconData = NotifyIconData.CreateDefault(_messageSink.MessageWindowHandle, _iconFile);
            _iconData.ToolTipText = _toolTip;
        }

        ~WindowsTrayIcon()
            => Dispose(false);

        public string IconFile
        {
            get => _iconFile;
            set
            {
                _iconFile = value ?? string.Empty;
                // The 16x16 handle is kept in the icon data, so an icon file set before
                // ShowTrayIcon is still used by the later Add, even though this Modify finds no
                // icon yet.
                var handle = User32.LoadImage(IntPtr.Zero, _iconFile.ToCharArray(), User32.ImageType.IMAGE_ICON, 16, 16, User32.LoadImageFlags.LR_LOADFROMFILE);
                _iconData.IconHandle = handle;
                _ = WriteIconData(ref _iconData, NotifyCommand.Modify, IconDataMembers.Icon);
            }
        }

        public string ToolTip
        {
            get => _toolTip;
            set
            {
                _toolTip = value ?? string.Empty;
                _iconData.ToolTipText = _toolTip;
                _ = WriteIconData(ref _iconData, NotifyCommand.Modify, IconDataMembers.Tip);
            }
        }

        public Action? LeftClick { get; set; }

        public Action? RightClick { get; set; }

        public bool IsDisposed { get; private set; }

        public void ShowTrayIcon()
        {
            CreateTrayIcon();
            _messageSink.MouseEventReceived += MessageSink_MouseEventReceived;
        }

        public void HideTrayIcon()
        {
            RemoveTrayIcon();
            _messageSink.MouseEventReceived -= MessageSink_MouseEventReceived;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private static bool WriteIconData(ref NotifyIconData data, NotifyCommand command, IconDataMembers flags)
        {
            // ValidMembers tells the shell which fields of the struct to read for this call.
            data.ValidMembers = flags;
            lock (_syncRoot)
            {
                return WinApi.Shell_NotifyIcon(command, ref data);
            }
        }

        private void MessageSink_MouseEventReceived(MouseEvent obj)
        {
            // Only button-up events invoke a callback, and all other events are ignored.
            if (obj == MouseEvent.IconLeftMouseUp)
                LeftClick?.Invoke();
            else if (obj == MouseEvent.IconRightMouseUp)
                RightClick?.Invoke();
        }

        private void CreateTrayIcon()
        {
            lock (_lockObject)
            {
                if (_isTaskbarIconCreated)
                    return;

                // If Add fails, the flag stays false and a later ShowTrayIcon tries again.
                if (WriteIconData(ref _iconData, NotifyCommand.Add,
                    IconDataMembers.Message | IconDataMembers.Icon | IconDataMembers.Tip | IconDataMembers.UseLegacyToolTips))
                {
                    SetVersion();
                    _isTaskbarIconCreated = true;
                }
            }
        }

        private void RemoveTrayIcon()
        {
            lock (_lockObject)
            {
                if (!_isTaskbarIconCreated)
                    return;

                _ = WriteIconData(ref _iconData, NotifyCommand.Delete, IconDataMembers.Message);
                _isTaskbarIconCreated = false;
            }
        }

        private void SetVersion()
        {
            // Version 4 applies to an existing icon, so it is sent only after Add succeeds.
            _iconData.VersionOrTimeout = 4u;
            _ = WinApi.Shell_NotifyIcon(NotifyCommand.SetVersion, ref _iconData);
        }

        private void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            IsDisposed = true;
            // The icon is removed before the sink is disposed because the icon's messages go to
            // the sink's window.
            RemoveTrayIcon();
            _messageSink.Dispose();
        }
    }
}
