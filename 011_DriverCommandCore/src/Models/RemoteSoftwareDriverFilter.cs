/*
 * Selects the server responses delivered by the registry-key mechanism that should be installed,
 * judging each by version strings read through RegisterHelper at the response's Reg_key. The two
 * public methods treat a failed read differently. Filter keeps the response, on the view that
 * nothing is installed. FilterSupportedDriver drops it and returns only entries whose local
 * version and display name could be read. Both use IsUpdatable, which requires the server version
 * to be strictly higher than the local one.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DalneLia.Registry;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace DriverCommand.Core.Models
{
    public class RemoteSoftwareDriverFilter : IDriverFilter
    {
        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IRegistry _registry;

        public RemoteSoftwareDriverFilter(IRegistry registry)
        {
            _registry = registry;
        }

        /// <summary>
        /// Returns the remote responses themselves, in input order. Responses whose registry lookup
        /// or version parse throws are still included.
        /// </summary>
        public IList<DriverDetailResponse> Filter(IList<DriverDetailResponse> repackResponses)
        {
            IList<DriverDetailResponse> updatableDrivers;
            updatableDrivers = new List<DriverDetailResponse>();
            foreach (DriverDetailResponse response in SeizeServerSoftwareList(repackResponses))
            {
                try
                {
                    string displayNameStr = RegisterHelper.GetValueFromReg(response.Reg_key, "DisplayName");
                    // The local version is the value read with a null name under Reg_key; the
                    // display name is read only for logging.
                    string driverVerStr = RegisterHelper.GetValueFromReg(response.Reg_key, null);
                    if (IsUpdatable(response, driverVerStr))
                    {
                        _logger.Debug("Update Software Driver when remote driver version is higher");
                        _logger.Debug("Remote DriverName: " + response.DriverName + "; local DriverName: " + displayNameStr);
                        updatableDrivers.Add(response);
                    }
                }
                catch
                {
                    _logger.Debug($"Remote DriverName: {response.DriverName}; local DriverName is null");
                    _logger.Warn("Registry is not exist: " + response.Reg_key);
                    updatableDrivers.Add(response);
                }
            }
            return updatableDrivers;
        }

        /// <summary>
        /// Pairs each kept response with the local display name and local version, in input order.
        /// Unlike Filter, a failing lookup or parse only logs a warning and skips the response.
        /// </summary>
        public IList<SupportedDriver> FilterSupportedDriver(IList<DriverDetailResponse> repackResponses)
        {
            List<SupportedDriver> supportedDrivers = new List<SupportedDriver>();
            foreach (DriverDetailResponse response in SeizeServerSoftwareList(repackResponses))
            {
                try
                {
                    string driverVerStr = RegisterHelper.GetValueFromReg(response.Reg_key, null);
                    string displaynamereg = response.Reg_key.Replace(response.Reg_key.Substring(response.Reg_key.LastIndexOf("\\") + 1, response.Reg_key.Length - response.Reg_key.LastIndexOf("\\") - 1), "DisplayName");
                    string localDriverName = RegisterHelper.GetValueFromReg(response.Reg_key, "DisplayName");
                    // IsUpdatable runs first and throws for an empty or unparseable local version,
                    // which sends control to the catch. So only responses with a readable local
                    // version that is lower than the server's reach the list.
                    if (IsUpdatable(response, driverVerStr) && !string.IsNullOrEmpty(driverVerStr))
                    {
                        supportedDrivers.Add(new SupportedDriver(localDriverName, driverVerStr, response));
                    }
                }
                catch
                {
                    _logger.Warn("Registry is not exist: " + response.Reg_key);
                }
            }
            return supportedDrivers;
        }

        private static bool IsServerDriverVersionHigher(Version serverRepackDriverVersion, Version installedDriverVersion)
        {
            return serverRepackDriverVersion > installedDriverVersion;
        }

        private static IEnumerable<DriverDetailResponse> SeizeServerSoftwareList(IList<DriverDetailResponse> repackResponses)
        {
            return repackResponses.Where(x => x.Mechanism == MechanismCategory.reg_key);
        }

        protected virtual bool IsUpdatable(DriverDetailResponse response, string localVersion)
        {
            return IsServerDriverVersionHigher(new Version(response.Version), new Version(localVersion));
        }
    }
}
