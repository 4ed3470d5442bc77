using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    /// <summary>
    /// IDriverRecord defines how to write the first time record file to the json file or
    /// make a comparison with the currently detected device list
    /// and decide which driver to put in the record file
    /// </summary>
    public interface IDriverRecord
    {
        /// <summary>
        /// Driver record, to record all detected driver
        /// </summary>
        /// <param name="isFirstTimeRecord"> is first time record is true, otherwise can not do first record driver </param>
        public void FirstTimeRecordDriver(bool isFirstTimeRecord);

        /// <summary>
        /// In order to prevent the driver from being missing, the record file is compared with the current detected device,
        /// if it exists, it will be recovered
        /// </summary>
        public List<string> CompareRecordDriver();

        /// <summary>
        /// Delete the recorded driver from the record file
        /// </summary>
        public bool DeleteRecordDriver(List<string> comparedDriverList);

        public bool IsOfflineDriverFileExist();
    }
}
