namespace DalneLia.UI.Interface.Dialog
{
  //don't change the order, numbering is fixed
  public enum DialogPriority
  {
    /// <summary>
    /// Values 0, 1, 2 order the queue from lowest to highest importance.
    /// </summary>
    Low = 0,
    Medium,
    High,
    /// <summary>
    /// Added after High so the numbers above stay. Taskbar (3): the dialogs the update flow raises
    /// itself (reboot, clean-up); Higest (4): the hints on closing the app, shown before them;
    /// Critical (5): the reboot prompt.
    /// </summary>
    Taskbar,
    Higest,
    Critical,
    /// <summary>
    /// Normal is Medium by another name. USER_REQUEST_DIALOG (-1) ranks below every other
    /// dialog, and the queue does not count it as pending.
    /// </summary>
    Normal = Medium,
    USER_REQUEST_DIALOG = -1
  }
}
