/*
 * Holds update history entries. The parameterless constructor leaves UpdateHistories null until it
 * is set.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models.History
{
    public class UpdateHistoryList
    {
        public IList<UpdatedTargetsOnSpecifiedTime> UpdateHistories { get; set; }
        public UpdateHistoryList()
        {
        }
    }
}
