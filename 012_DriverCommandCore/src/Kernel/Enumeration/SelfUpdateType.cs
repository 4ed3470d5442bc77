/*
 * Self-update kind; NoUpdate is zero, the default for unset fields.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

public enum SelfUpdateType
{
    NoUpdate = 0,
    Critical = 1,
    Optional = 2
}
