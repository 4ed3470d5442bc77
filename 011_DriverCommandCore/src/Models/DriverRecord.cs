/*
 * Takes two snapshots of the driver packages that PnputilHelper reports and removes those that
 * appeared between them. FirstTimeRecordDriver stores a snapshot as either the first or the second
 * list. CompareRecordDriver returns the publish names present only in the second list.
 * DeleteRecordDriver passes each of those names to the injected connection for deletion, then
 * deletes the offline-install file at AppParameter.OfflineInstalledPath if it exists. Both
 * snapshots must be taken before comparing; otherwise the comparison returns an empty list.
 */
using DalneLia.Infrastructure;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Utilities;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DriverCommand.Core.Models
{
    public class DriverRecord : IDriverRecord
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IConnection _connection;
        private List<DriverInformation> _firstDrivers;
        private List<DriverInformation> _secondDrivers;

        public DriverRecord(IConnection connection)
        {
            this._connection = connection;
        }

        public void FirstTimeRecordDriver(bool isFirstTimeRecord)
        {
            var temp = PnputilHelper.GetDriverInfs();

            if (isFirstTimeRecord)
            {
                _firstDrivers = temp;
                _logger.Trace("Is first time record driver");
            }
            else
            {
                _secondDrivers = temp;
                _logger.Trace("Is not first time record driver");
            }
        }

        public List<string> CompareRecordDriver()
        {
            if (_firstDrivers == null || _secondDrivers == null)
            {
                var nullResult = new List<string>();
                _logger.Trace("Compare driver records fail. _firstDrivers or _secondDrivers is null.");
                return nullResult;
            }

            var firstDrivers = _firstDrivers.Select(driver => driver.PublishName);
            var secondDrivers = _secondDrivers.Select(driver => driver.PublishName);

            // Except is a set difference on publish names and also removes duplicates. For
            // example, a first list {a,b} and a second list {b,c,c} give {c}. Drivers that
            // disappeared between the snapshots are not reported.
            var result = secondDrivers.Except(firstDrivers).ToList();

            if (result.Count > 0)
            {
                _logger.Trace("Compare driver records done. There are some drivers need to uninstall.");
            }
            else
            {
                _logger.Trace("Compare driver records done. No need to do anything.");
            }
            return result;
        }

        public bool DeleteRecordDriver(List<string> comparedDriverList)
        {
            // Returns false at the first failed deletion, without processing the remaining names
            // or the offline file. An empty list goes straight to the file cleanup and returns
            // true.
            if (comparedDriverList.Any())
            {
                foreach (var driver in comparedDriverList)
                {
                    try
                    {
                        _logger.Trace($"{driver} is ready to delete.");
                        _connection.DeleteDriver(driver);
                        _logger.Trace($"{driver} is deleted .");
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "Delete offline driver error happen.");
                        return false;
                    }
                }
            }

            if (this.IsOfflineDriverFileExist())
            {
                _logger.Debug("Delete OfflineInstalledPath");
                File.Delete(AppParameter.OfflineInstalledPath);
            }

            return true;
        }

        public bool IsOfflineDriverFileExist()
        {
            return File.Exists(AppParameter.OfflineInstalledPath);
        }
    }
}
