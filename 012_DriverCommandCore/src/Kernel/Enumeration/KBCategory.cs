/*
 * Maps Windows KB update category text to numbers; plural and singular spellings are both accepted
 * as the same value.
 */
#region

using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace DriverCommand.Core.Kernel.Enumeration;

/// <summary>
///     For Windows KB update
/// </summary>
public enum KBCategory
{
    /// <summary>
    /// Each plural and singular pair shares a number, so text "Critical Updates" or "Critical
    /// Update" yields 0, and converting 0 back to a name may give either member.
    /// </summary>
    [EnumMember(Value = "Critical Updates")]  Critical_updates                      = 0,
    [EnumMember(Value = "Critical Update")]  Critical_update = 0,

    [EnumMember(Value = "Security Updates")]  Security_updates                           = 1,
    [EnumMember(Value = "Security Update")] Security_update                           = 1,

    [EnumMember(Value = "Security-only updates")] Security_only_updates                      = 2,
    [EnumMember(Value = "Security-only update")] Security_only_update                      = 2,

    [EnumMember(Value = "Definition Updates")]                Definition_updates   = 3,
    [EnumMember(Value = "Definition Update")]                Definition_update   = 3,

    [EnumMember(Value = "Updates")] Updates = 4,
    [EnumMember(Value = "Update")] Update = 4,

    /// <summary>
    /// Feature pack, Additional information, Service pack and the SSU entry have only one spelling,
    /// so a plural or singular variant of them will not match.
    /// </summary>
    [EnumMember(Value = "Feature pack")] Feature_pack = 5,

    [EnumMember(Value = "Additional information")] Additional_information       = 6,

    [EnumMember(Value = "Service pack")] Service_pack = 7,

    [EnumMember(Value = "Update Rollups")] Update_rollups = 8,
    [EnumMember(Value = "Update Rollup")] Update_rollup = 8,

    [EnumMember(Value = "Monthly Rollups")] Monthly_Rollups = 9,
    [EnumMember(Value = "Monthly Rollup")] Monthly_Rollup = 9,

    [EnumMember(Value = "Preview of Monthly Rollups")] Preview_of_Monthly_Rollups = 10,
    [EnumMember(Value = "Preview of Monthly Rollup")] Preview_of_Monthly_Rollup = 10,

    [EnumMember(Value = "Servicing Stack Updates (SSU)")] Servicing_Stack_Updates_SSU = 11,

    /// <summary>
    /// Tool and Driver carry no EnumMember, so their text is the member name itself.
    /// </summary>
    Tool = 12,
    Driver = 13,

    /// <summary>
    /// Unknown is 14, not 0, so an unset field reads as Critical_updates.
    /// </summary>
    Unknown = 14
}
