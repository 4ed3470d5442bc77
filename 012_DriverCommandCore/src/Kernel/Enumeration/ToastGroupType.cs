/*
 * Groups toasts by update phase: unfinished, downloading, installing, error, reboot, graphics
 * install, updating, done and downloaded.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

public enum ToastGroupType
{
    UnfinishedHintToast = 0,
    DownloadingToast = 1,
    InstallingToast = 2,
    ErrorToast = 3,
    RebootToast = 4,
    InstallingGraphicsDriverToast = 5,
    Updating = 6,
    UpdatingDone = 7,
    DriverDownloadCompleted = 8
}
