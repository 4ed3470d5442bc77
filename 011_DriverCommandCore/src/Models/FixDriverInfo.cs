/*
 * Bundles a driver category and a FixState value with a selection flag that starts true and an
 * initially empty list of drivers to uninstall.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.ViewModels;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public class FixDriverInfo
    {
        public DriverCategory CategoryType { get; set; }

        public FixState FixState { get; set; }

        public bool IsSelected { get; set; } = true;
        
        public List<DeleteDriverViewModel> UninstallDriverList { get; set; } = new List<DeleteDriverViewModel>();
    }
}
