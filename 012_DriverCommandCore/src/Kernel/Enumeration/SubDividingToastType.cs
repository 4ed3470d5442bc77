/*
 * Two toast subtypes: Feedback, the default zero, and Reboot.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum SubdividingToastType
    {
        Feedback = 0,
        Reboot   = 1
    }
}
