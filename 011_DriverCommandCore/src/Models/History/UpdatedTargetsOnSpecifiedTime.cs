/*
 * Groups the targets updated together with the time of that update, kept as a string.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models.History
{
    public class UpdatedTargetsOnSpecifiedTime
    {
        public List<UpdatableTarget> UpdatedTargets { get; set; }
        public string UpdateTime { get; set; }
    }
}
