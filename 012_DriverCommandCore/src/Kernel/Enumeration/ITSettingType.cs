/*
 * Names the IT setting sources; Import is the default zero.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum ITSettingType
    {
        Import     = 0,
        Customized = 1,
        DCU        = 2
    }
}
