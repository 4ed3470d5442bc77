/*
 * Names toast kinds: update, progress bar, plain message, resume, reboot and install.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum PopupToastType
    {
        Update              = 0,
        ShowPorgressBar     = 1,
        StandardMessage     = 2,
        Resume              = 3,
        ReadyToReboot       = 4,
        TOAST_INSTALL       = 5
    }
}
