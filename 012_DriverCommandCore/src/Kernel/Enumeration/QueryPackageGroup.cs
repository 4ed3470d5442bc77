#region

using System.Linq;
using System.Text.Json.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

/// <summary>
/// For loading "Optional" or "Critical/Optional" installation files from server
/// </summary>
public enum QueryPackageGroup
{
    /// <summary>
    /// These are bit values: Critical is 1, Optional is 2, BetaUser is 4. Each combination is the
    /// sum of the bits.
    /// </summary>
    Critical = 1,
    Optional = 2,
    BetaUser = 4,
    /// <summary>
    /// Both is 3, which is 1 | 2.
    /// </summary>
    Both     = 3,
    CriticalAndBetaUser = 5,
    OptionalAndBetaUser = 6,
    /// <summary>
    /// All is 7, which is 1 | 2 | 4.
    /// </summary>
    All = 7
}
