using System;

namespace DalneLia.TrayIcon
{
    /// <summary>
    /// An icon in the notification area: set IconFile and ToolTip, then show it; LeftClick runs
    /// when the icon is clicked.
    /// </summary>
    public interface IWindowsTrayIcon : IDisposable
    {
        string IconFile { get; set; }
        string ToolTip { get; set; }
        Action LeftClick { get; set; }
        void ShowTrayIcon();
        void HideTrayIcon();
    }
}
