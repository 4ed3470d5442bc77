/*
 * Ranks KB download priority; ExtraHigh is zero and Low is highest.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

public enum KBDownloadPriority
{
    /// <summary>
    /// EnumMember gives the text "EXTRA HIGH" for serializers that read it.
    /// </summary>
    [EnumMember(Value = "EXTRA HIGH")] ExtraHigh = 0,
    High = 1,
    Normal = 2,
    Low = 3,
}
