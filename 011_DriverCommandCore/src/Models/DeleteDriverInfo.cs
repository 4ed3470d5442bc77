/*
 * Plain data holder for one driver marked for deletion: its publish name, driver name, driver
 * category, mechanism category and fix state. Every property keeps a public setter, so State and
 * the other values can be overwritten after construction.
 */
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models
{
    /// <summary>
    /// Holds one driver to delete; State defaults to FixState.Failed until a caller passes another
    /// value.
    /// </summary>
    public class DeleteDriverInfo        
    {
        public DeleteDriverInfo(string publishName, string driverName,
            DriverCategory categoryName, MechanismCategory mechanismCategory, FixState state = FixState.Failed)
        {
            this.PublishName = publishName;
            this.DriverName = driverName;
            this.CategoryName = categoryName;
            this.MechanismCategory = mechanismCategory;
            this.State = state;
        }

        public string PublishName { get; set; }

        public string DriverName { get; set; }

        public DriverCategory CategoryName { get; set; }

        public MechanismCategory MechanismCategory { get; set; }

        public FixState State { get; set; }
    }
}
