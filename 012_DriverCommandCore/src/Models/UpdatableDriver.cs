/*
 * Turns a server driver response into an update target that the machine-wide context stores in the
 * UpdatableDriver table. The constructor copies the name, version, size, Id, category, parsed hash
 * and install path, and maps severity to the integer Priority. Drivers sort by priority, category
 * name and name. Against other target kinds they fall back to the base ordering by component type.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.UpdateComponents;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriverCommand.Core.Models
{
    public class UpdatableDriver : UpdatableTarget
    {
        public UpdatableDriver()
        {

        }
        /// <summary>
        /// InstallBatchFilePath is computed once here from the response's category, vendor, file
        /// name and install command, and it throws if any of them is null. It does not follow later
        /// changes to the response.
        /// </summary>
        public UpdatableDriver(DriverDetailResponse driverRepackResponse)
        {
            Name = driverRepackResponse.Name_eng;
            Priority = (int)driverRepackResponse.Severity;
            Version = driverRepackResponse.Version;
            FileSize = driverRepackResponse.Size;
            ID = driverRepackResponse.Id;
            Category = driverRepackResponse.Category;
            SHA256 = driverRepackResponse.SHA56;
            InstallBatchFilePath = driverRepackResponse.InstallBatchFilePath;
        }

        /// <summary>
        /// Copies the same values as the single-argument constructor.
        /// </summary>
        public UpdatableDriver(DriverDetailResponse driverRepackResponse, bool isFirmware)
        {
            Name = driverRepackResponse.Name_eng;
            Priority = (int)driverRepackResponse.Severity;
            Version = driverRepackResponse.Version;
            FileSize = driverRepackResponse.Size;
            ID = driverRepackResponse.Id;
            Category = driverRepackResponse.Category;
            SHA256 = driverRepackResponse.SHA56;
            InstallBatchFilePath = driverRepackResponse.InstallBatchFilePath;
        }

        public override UpdateComponentType Type => UpdateComponentType.Driver;
        public string SHA256 { get; private set; }
        public string InstallBatchFilePath { get; private set; }
        /// <summary>
        /// The Id as decimal text, for example 42 gives "42".
        /// </summary>
        public string ProductCode => ID.ToString();
        public DriverCategory Category { get; set; }
        public override string CategoryName => Category.ToString().Replace('_', ' ');

        public override string ToString()
        {
            return $"{Name}-{Version}-{State}";
        }

        /// <summary>
        /// Within drivers a lower Priority value sorts first; ties fall to category name, then
        /// name.
        /// </summary>
        public override int CompareTo(UpdatableTarget other)
        {
            if (other is UpdatableDriver driver)
            {
                int result = Priority.CompareTo(driver.Priority);
                if (result == 0)
                {
                    result = Category.ToString().CompareTo(driver.Category.ToString());
                    return result != 0 ? result : Name.CompareTo(driver.Name);
                }
                return result;
            }
            else
                return base.CompareTo(other);
        }

        /// <summary>
        /// Equality needs the same accepted time, Id, name, version and state. The same driver
        /// accepted at two times, or after a state change, is therefore a different item.
        /// </summary>
        public override bool Equals(object obj)
        {            
            return (obj is UpdatableDriver ud) 
                && AcceptedTime == ud.AcceptedTime 
                && ID == ud.ID 
                && Name == ud.Name
                && Version == ud.Version 
                && State == ud.State;
        }
    }
}
