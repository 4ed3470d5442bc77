/*
 * Models a Windows update article as an updatable target built from a server KB detail response.
 * The name, category and size are copied, severity becomes the priority, and a display version and
 * numeric ID are derived from the article IDs that occur in the name. KB targets sort by priority,
 * then category name, then name, while other targets use the base ordering.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.UpdateComponents;
using System;
using System.Linq;

namespace DriverCommand.Core.Models
{
    public class UpdatableWindowsKB : UpdatableTarget
    {
        public UpdatableWindowsKB()
        {

        }
        public UpdatableWindowsKB(KBDetailResponse response)
        {
            Name = response.Name;
            Priority = (int)response.Severity;
            Category = response.Category;
            FileSize = response.FileSize;
            // Keeps only article IDs found as substrings of Name; this deferred query is re-run by
            // Any, Join and First.
            var temp = response.ArticleIDs.Where(x => Name.Contains(x));
            if(temp.Any())
            {
                Version = "-";
                try
                {
                    // Two matches "5001234" and "5005678" give "KB5001234 5005678".
                    Version = "KB" + string.Join(' ', temp);
                }
                catch { }
                var str = temp.First();
                var length = str.Length;
                int id;
                int l = str.StartsWith("KB", StringComparison.OrdinalIgnoreCase) ? 2 : 0;

                // Drops a leading "KB" if present, e.g. "KB5001234" or "5001234" gives ID 5001234;
                // if parsing fails ID stays 0.
                if(int.TryParse(str.Substring(l,length-0-l),out id))
                {
                    ID = id;
                }
            }
        }

        public override UpdateComponentType Type => UpdateComponentType.WindowsKB;
        public KBCategory Category { get; set; }
        public override string CategoryName => Category.ToString().Replace('_', ' ');

        public override int CompareTo(UpdatableTarget other)
        {
            if (other is UpdatableWindowsKB kb)
            {
                int result = Priority.CompareTo(kb.Priority);
                if (result == 0)
                {
                    // Priority ties compare the category enum names as strings, not their numeric
                    // values.
                    result = Category.ToString().CompareTo(kb.Category.ToString());
                    return result != 0 ? result : Name.CompareTo(kb.Name);
                }
                return result;
            }
            else
                return base.CompareTo(other);
        }

        public override bool Equals(object obj)
        {
            // Category, priority and file size play no part in equality.
            return (obj is UpdatableWindowsKB ud) && ID == ud.ID && Name == ud.Name && State == ud.State;
        }
    }
}
