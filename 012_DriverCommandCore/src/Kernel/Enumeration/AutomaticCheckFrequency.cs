/*
 * Lists how often automatic checks run; numeric order does not follow interval length.
 */
#region

using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

public enum AutomaticCheckFrequency
{
    Manual  = 0,
    Weekly  = 1,
    Monthly = 2,
    Daily   = 3,
    EveryTwoHours = 4,
    Automatically = 5
}
