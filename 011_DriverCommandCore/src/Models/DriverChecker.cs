/*
 * Decides which drivers and firmware this machine can be updated with, and reports whether the
 * update server can be reached. ReadITSettings first fills the shared _allTypesQuery with OS,
 * model, categories and severities. GetDriverDetailResponse then queries the server with that
 * query, drops entries already recorded as installed, and appends a firmware entry when the
 * firmware category is requested. GetUpdateTask runs each injected filter over the responses,
 * converts the results to UpdatableDriver and sorts them; without arguments it uses a JSON list
 * read from the config path instead. GetServerStatus maps network and token failures onto
 * ConnectionStatus values.
 */
using IxmeNix.Kernel;
using DalneLia.FileSystem;
using DalneLia.IO;
using DalneLia.Net;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.Settings;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;

namespace DriverCommand.Core.Models
{
    public class DriverChecker : IUpdateCheckable
    {
        private static ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IServerRepackDrivers _serverRepackDrivers;
        private readonly IEnumerable<IDriverFilter> _selectors;
        private readonly IServerQueryService _serverQueryService;
        private readonly IMachineInfo _machineInfo;
        private readonly DriverQueryUrl _driverQueryUrl;
        /// <summary>
        /// The query sent to the server is mutable state shared between methods. ReadITSettings
        /// fills it and GetDriverDetailResponse reads it, so the settings must be read before any
        /// server query.
        /// </summary>
        private AllTypesQuery _allTypesQuery = new AllTypesQuery();
        /// <summary>
        /// Static, so every instance shares it; here it is used only by RemoveInstalledDrivers to
        /// read the installed-driver record as a dictionary keyed by string.
        /// </summary>
        private static readonly IFileStream<Dictionary<string, InstalledDriver>> _fileStreamInstalledDriver = new JsonFileStream<Dictionary<string, InstalledDriver>>();

        public DriverChecker(IServerRepackDrivers serverRepackDrivers,
                                  IEnumerable<IDriverFilter> selectors,
                                  IServerQueryService serverQueryService,
                                  IMachineInfo machineInfo,
                                  DriverQueryUrl driverQueryUrl
            )
        {
            _serverRepackDrivers = serverRepackDrivers;
            _selectors = selectors;
            _serverQueryService = serverQueryService;
            _machineInfo = machineInfo;
            _driverQueryUrl = driverQueryUrl;
        }

        public ConnectionStatus GetServerStatus()
        {
            // No network counts as CannotConnectNetwork (shown as NoInternet); a thrown error
            // counts as NotFound.
            ConnectionStatus result = ConnectionStatus.CannotConnectNetwork;
            try
            {
                if (NetworkInterfaceHelper.IsNetworkAvailable())
                {
                    // The token check runs only when a network interface is available; otherwise
                    // the initial CannotConnectNetwork is returned unchanged.
                    result = CheckAuthStatus();
                }
            }
            catch (Exception)
            {
                return ConnectionStatus.NotFound;
            }

            return result;
        }

        public IList<DriverDetailResponse> GetDriverDetailResponse()
        {
            _logger.Debug("Get Driver And BIOS from Server Start");

            IList<DriverDetailResponse> responses = new List<DriverDetailResponse>();
            // Installed entries are removed before the firmware entry is added, so the firmware
            // response is never compared with the installed-driver record.
            responses = RemoveInstalledDrivers(_serverRepackDrivers.GetServerDriverList(_allTypesQuery));

            // Firmware comes from a separate server call, made only when the category names set by
            // ReadITSettings include Firmware's name. A response whose DriverName is null is
            // treated as no firmware and left out.
            if (Array.Exists(_allTypesQuery.category, element => element == DriverCategory.Firmware.ToString()))
            {
                DriverDetailResponse biosResponse = _serverRepackDrivers.GetServerFirmwareList(_allTypesQuery);

                if (biosResponse.DriverName != null)
                {
                    _logger.Debug("Get BIOS response successfully");
                    responses.Add(biosResponse);
                }
            }

            return responses;
        }

        public IList<UpdatableDriver> GetUpdateTask(IList<DriverDetailResponse> responses)
        {
            var dataSource = new List<UpdatableDriver>();

            IList<DriverDetailResponse> previousResponses = responses;
            // When the offline-installed marker file exists, only firmware entries go through the
            // filters on the first pass.
            if (File.Exists(AppParameter.OfflineInstalledPath))
            {
                responses = responses.Where(driver => driver.Category == DriverCategory.Firmware).ToList();
            }
                

            foreach (var selector in _selectors)
            {
                // Each filter picks its own subset of the responses, and the results of all
                // filters are concatenated in filter order before sorting.
                dataSource.AddRange(DriverResponseToUpdatableDriver(selector.Filter(responses)));

            }

            _logger.Trace("result count: " + dataSource.Count);
            // If the first pass produced nothing, the marker file is deleted and the filters run
            // again over the full, unfiltered responses. This second pass also runs when no marker
            // existed, over the same responses as the first.
            if (dataSource.Count == 0)
            {
                _logger.Trace("previous count: " + previousResponses.Count);
                if (File.Exists(AppParameter.OfflineInstalledPath))
                {
                    _logger.Debug("Delete OfflineInstalledPath");
                    File.Delete(AppParameter.OfflineInstalledPath);
                }
                responses = previousResponses;
                _logger.Trace("Responses count: " + responses.Count);
                foreach (var selector in _selectors)
                {
                    dataSource.AddRange(DriverResponseToUpdatableDriver(selector.Filter(responses)));
                }
            }

            // The order comes from UpdatableDriver's own comparison.
            dataSource.Sort();

            return dataSource;
        }

        /// <summary>
        /// Offline variant that takes the responses from the JSON list in the config file instead
        /// of the server, so an unreadable file gives an empty task list.
        /// </summary>
        public IList<UpdatableDriver> GetUpdateTask()
        {
            var dataSource = new List<UpdatableDriver>();
            IList<DriverDetailResponse> responses = GetDriverList();

            foreach (var selector in _selectors)
            {
                dataSource.AddRange(DriverResponseToUpdatableDriver(selector.Filter(responses)));
            }

            dataSource.Sort();

            return dataSource;
        }

        public void ReadITSettings(ITSetting settings)
        {
            // A null settings object is rejected with ArgumentException instead of leaving the
            // query half-filled.
            if (settings == null)
            {
                _logger.Warn("IT Settings is null.");
                throw new ArgumentException("IT Settings is null.");
            }

            // OS and model come from the machine, and categories and severities come from the
            // settings as enum names. Each call overwrites the previous query values.
            _allTypesQuery.os = _machineInfo.GetMachineInfo(MachineInfoType.Os);
            _allTypesQuery.model = _machineInfo.GetMachineInfo(MachineInfoType.ProjectName);
            _allTypesQuery.category = settings.Category.Select(x => x.ToString()).ToArray();
            _allTypesQuery.Severity_in = settings.Severity.Select(x => x.ToString()).ToArray();
        }

        private List<UpdatableDriver> DriverResponseToUpdatableDriver(IList<DriverDetailResponse> driverRepackResponses)
        {
            var driverList = new List<UpdatableDriver>();

            var SupportedOS = OsParameter.SupportedOS;
            var currentOS = _machineInfo.GetMachineInfo(MachineInfoType.Os);

            // Conversion happens only when the machine's OS string contains one of the supported
            // OS entries as a substring; otherwise the whole input is discarded and an empty list
            // is returned.
            if (SupportedOS.Where(x => currentOS.Contains(x)).Any())
            {
                foreach (DriverDetailResponse response in driverRepackResponses)
                {
                    driverList.Add(new UpdatableDriver(response));
                }
            }

            return driverList;
        }

        private ConnectionStatus CheckAuthStatus()
        {
            try
            {
                // Success means only that fetching a token from the authentication URL did not
                // throw; the token itself is not kept.
                _serverQueryService.GetToken(_driverQueryUrl.Authentication);
                return ConnectionStatus.Success;
            }
            catch (HttpRequestException httpRequestEx)
            {
                _logger.Warn(httpRequestEx);

                // An AuthenticationException inside the HTTP error marks a TLS certificate problem
                // rather than an unreachable server.
                if (httpRequestEx.InnerException is AuthenticationException)
                {
                    // An expired certificate is recognised only by this text in the authentication
                    // error; any other TLS failure maps to CertificateIsInvalid.
                    if (httpRequestEx.InnerException.Message.Contains("certificate chain: NotTimeValid"))
                    {
                        return ConnectionStatus.CertificateIsInvalidBecauseTime;
                    }
                    return ConnectionStatus.CertificateIsInvalid;
                }

                return ConnectionStatus.CannotConnectServer;
            }
            catch (WebException webEx)
            {
                _logger.Warn(webEx);

                // Only an HTTP 404 reply maps to NotFound; other web errors, including ones with
                // no response, are CannotConnectServer.
                if (webEx.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound)
                {
                    return ConnectionStatus.NotFound;
                }

                return ConnectionStatus.CannotConnectServer;
            }
            catch (Exception ex)
            {
                // Any other exception type also maps to CannotConnectServer.
                _logger.Warn(ex);

                return ConnectionStatus.CannotConnectServer;
            }
        }

        private IList<DriverDetailResponse> RemoveInstalledDrivers(IList<DriverDetailResponse> updatableDrivers)
        {
            // When no installed-driver record file exists, the list is returned untouched.
            if (File.Exists(AppParameter.InstalledDriverListPath))
            {
                Dictionary<string, InstalledDriver> installedDriverList = _fileStreamInstalledDriver.ReadFile(AppParameter.InstalledDriverListPath);
                // The list passed in is itself modified. Iterating over ToList copies lets Remove
                // run without invalidating the enumerators.
                foreach (DriverDetailResponse driver in updatableDrivers.ToList())
                {
                    foreach (KeyValuePair<string, InstalledDriver> machine in installedDriverList.ToList())
                    {
                        // Only records stored under this literal key are compared. A server entry
                        // is dropped when both DriverName and Version equal a recorded installed
                        // driver: A at 1.2 is removed, while A at 1.3 stays.
                        if (machine.Key == "model name is not needed")
                        {
                            foreach (InstalledDriverContent prev in machine.Value.InstalledDriverList.ToList())
                            {
                                if (driver.DriverName == prev.DriverName && driver.Version == prev.Version)
                                {
                                    updatableDrivers.Remove(driver);
                                }
                            }
                        }
                    }
                }
            }

            return updatableDrivers;
        }

        private IList<DriverDetailResponse> GetDriverList()
        {
            IList<DriverDetailResponse> outcome;

            try
            {
                // Any failure, such as a missing file or malformed JSON, is logged and turned into
                // an empty list. A JSON document of null also ends here, because Count is read on
                // the null result.
                string configFileContent = File.ReadAllText(AppParameter.ConfigPath);
                outcome = new List<DriverDetailResponse>();

                var allDrivers = JsonConvert.DeserializeObject<List<DriverDetailResponse>>(configFileContent);

                _logger.Trace("allDrivers count: " + allDrivers.Count);

                outcome = allDrivers;
            }
            catch (Exception e)
            {
                _logger.Error("Get Offline network from config error: " + e.ToString());
                outcome = new List<DriverDetailResponse>();
            }
            return outcome;

        }

    }
}
