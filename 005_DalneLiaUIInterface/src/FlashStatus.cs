using System;

namespace DalneLia.UI.Interface
{
  //https://msdn.microsoft.com/en-us/library/windows/desktop/ms679347(v=vs.85).aspx
  [Flags]
  public enum FlashStatus
  {
    /// <summary>
    /// Values follow the Win32 FLASHWINFO flags, so they must stay numerically fixed when passed to
    /// the system.
    /// </summary>
    FLASHWSTOP         = 0,          //-> Stop
    FLASHWCAPTION      = 1,          //-> Taskbar button's caption
    FLASHWTRAY         = 2,          //-> Taskbar button itself
    FLASHWALL          = 3,          //-> FLASHWCAPTION | FLASHWTRAY
    FLASHWTIMER        = 4,          //-> Flash continually until stopped - can be combined with other Flags
    /// <summary>
    /// Value 12, combining the continual timer with the stop-on-foreground bit 8.
    /// </summary>
    FLASHWTIMERNOFG    = FLASHWTIMER | 8,  //-> Flash continually until the window comes to the foreground
  }
}
