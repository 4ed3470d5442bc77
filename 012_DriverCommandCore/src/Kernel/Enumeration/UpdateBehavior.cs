/*
 * How updates proceed: install automatically, the default, or only notify.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

public enum UpdateBehavior
{
    AutoUpdate = 0,
    NotifyOnly = 1
}
