/*
 * Selects, from server driver responses, the INF-mechanism drivers to install or update by
 * comparing them with the connection's local INF driver list. Each response is matched to local
 * drivers by a case-insensitive overlap between local driver names and the response's Inf names.
 * Unmatched responses are taken as new drivers, and matched ones are taken when the server version
 * is higher. Each result pairs a local name and version with the server response, and Filter keeps
 * only the response.
 */
using DalneLia.Infrastructure;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace DriverCommand.Core.Models
{
    public class RemoteInfSoftwareDriverFilter : IDriverFilter
    {
        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IConnection _connection;

        public RemoteInfSoftwareDriverFilter(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Returns the server responses in the order FilterSupportedDriver produced them, without
        /// the local name and version.
        /// </summary>
        public IList<DriverDetailResponse> Filter(IList<DriverDetailResponse> repackResponses)
        {
            return FilterSupportedDriver(repackResponses).Select(x => x.RemoteResponse).ToList();
        }

        public IList<SupportedDriver> FilterSupportedDriver(IList<DriverDetailResponse> repackResponses)
        {
            List<SupportedDriver> supportedDrivers = new List<SupportedDriver>();
            List<DriverInformation> localDriver = _connection.LocalInfInfo;
            // With no local INF list, nothing is returned, not even drivers that are missing
            // locally.
            if (localDriver == null) return supportedDrivers;
            List<string> localDriverNames = localDriver.Select(inf => inf.DriverName).ToList();
            foreach (DriverDetailResponse response in SeizeServerInfSoftwareList(
                         repackResponses))
            {
                try
                {
                    // Intersect yields distinct local spellings, so the exact-match Find calls
                    // below still succeed although this match ignores case: local "Foo" against
                    // remote Inf ["FOO"] gives "Foo". Enumeration is deferred, so a null Inf
                    // throws inside the try.
                    IEnumerable<string> realInfDriverName = localDriverNames.Intersect(response.Inf, StringComparer.OrdinalIgnoreCase);
                    if (IsUpdatable(response, localDriver, realInfDriverName))
                    {
                        if (realInfDriverName.Any())
                        {
                            _logger.Debug("Update Inf Driver when remote driver version is higher");
                            _logger.Debug("Remote DriverName: " + response.DriverName + "; local DriverName: " + realInfDriverName.First());
                            supportedDrivers.Add(new SupportedDriver(realInfDriverName.First(),
                                localDriver.Find(x => x.DriverName == realInfDriverName.First()).Version, response));
                        }
                        else
                        {
                            _logger.Debug("Update Inf Driver when driver doesn't exist in local");
                            _logger.Debug($"Remote DriverName: {response.DriverName}; local DriverName is null");
                            // A driver absent locally is recorded with installed version 0.0.0.0.
                            supportedDrivers.Add(new SupportedDriver(response.DriverName,
                                "0.0.0.0", response));
                        }
                    }
                }
                catch
                {
                    // A failure, such as a null Inf or a version string that Version cannot parse,
                    // skips only this response.
                    _logger.Error("Inf is not matched: " + response.Inf);
                }
            }
            return supportedDrivers;
        }

        private static bool IsServerDriverVersionHigher(Version serverRepackDriverVersion, Version installedDriverVersion)
        {
            return serverRepackDriverVersion > installedDriverVersion;
        }

        private static IEnumerable<DriverDetailResponse> SeizeServerInfSoftwareList(
                  IList<DriverDetailResponse> repackResponses)
        {
            return repackResponses.Where(x => x.Mechanism == MechanismCategory.inf);
        }

        protected virtual bool IsUpdatable(DriverDetailResponse response, List<DriverInformation> localInfInfo, IEnumerable<string> realInfDriverName)
        {
            return !realInfDriverName.Any() || realInfDriverName.Any() && IsServerDriverVersionHigher(new Version(response.Version),
                new Version(localInfInfo.Find(x => x.DriverName == realInfDriverName.First()).Version));
        }
    }
}
