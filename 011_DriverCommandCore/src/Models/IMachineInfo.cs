using System.Collections.Generic;
using DalneLia.Hardware.Models;
using DriverCommand.Core.Kernel.Enumeration;
namespace DriverCommand.Core.Models
{
    public interface IMachineInfo
    {
        public string GetMachineInfo(MachineInfoType type);

        public IList<Device> GetDeviceList();

        /// <summary>
        ///  use case : click Start Scan computer , makes user to knows "this machine has N problem(s)" in "Rescan Now" page.
        /// If device manager is with problem , return the list with error code.
        /// </summary>
        public Dictionary<string, int> GetProblemDeviceList();
    }
}
