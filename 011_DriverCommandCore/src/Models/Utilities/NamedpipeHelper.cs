/*
 * Holds one static flag, HasValidService, which starts true and can be read or set from anywhere
 * in the process.
 */
using NLog;
using NLog.Targets;
using System.Collections.Immutable;

namespace DriverCommand.Core.Models.Utilities
{
    /// <summary>
    /// For udpate command channel
    /// </summary>
    public static class NamedpipeHelper
    {
        #region - Public Params -
        public static bool HasValidService { get; set; } = true;
        #endregion
    }
}
