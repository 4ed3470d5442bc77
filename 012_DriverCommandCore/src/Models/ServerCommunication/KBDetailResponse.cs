/*
 * Holds one Windows update (KB) entry from the server and orders entries by download priority,
 * then category name, then Name, so sorted lists group by priority first. ToString shows the name
 * alone.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System;
using System.Collections.Generic;

namespace DriverCommand.Core.Models.ServerCommunication
{
    public class KBDetailResponse : IComparable<KBDetailResponse>
    {
        public KBDownloadPriority Severity { get; set; }

        public string Name { get; set; }

        public KBCategory Category { get; set; }

        public double FileSize { get; set; }

        /// <summary>
        /// UpdatableWindowsKB keeps only the IDs that appear inside Name.
        /// </summary>
        public List<string> ArticleIDs { get; set; }

        public int CompareTo(KBDetailResponse other)
        {
            int result = Severity.CompareTo(other.Severity);
            if (result == 0)
            {
                result = Category.ToString().CompareTo(other.Category.ToString());
                if (result != 0)
                    return result;
                return Name.CompareTo(other.Name);
            }
            return result;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
