/*
 * Fetches driver and firmware details from the server and caches them in the detail-response
 * repository, so entries already stored with a link are not requested again. For each server ID,
 * CompareDbAndLocalIds decides between reusing the stored entry and fetching afresh. Only the IDs
 * it returns are queried and inserted. Web and query errors are logged and rethrown. Other errors
 * are rethrown for firmware, but for drivers they end in an empty result.
 */
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.ServerCommunication;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using NLog;
using DalneLia.Repository;

namespace DriverCommand.Core.Models
{
    public class ServerRepackDriversModel : IServerRepackDrivers
    {
        /// <summary>
        /// Static, so it is shared by every instance and holds the logger passed to the most
        /// recently constructed one.
        /// </summary>
        private static NLog.ILogger _logger;
        private readonly IServerQueryService _serverQueryService;
        private readonly IMachineInfo _machineInfo;
        private readonly IRepositoryParameter _repository;

        public ServerRepackDriversModel(IServerQueryService serverQueryService, IMachineInfo machineInfo,
            NLog.ILogger logger, IRepositoryParameter repository)
        {
            _serverQueryService = serverQueryService;
            _machineInfo = machineInfo;
            _logger = logger;
            _repository = repository;
        }

        /// <summary>
        /// Asks the server for the latest firmware and returns that response as received, or null
        /// when the service returns null. If its ID is not stored with a link, it is written to the
        /// repository. A failed insert is only logged.
        /// </summary>
        public DriverDetailResponse GetServerFirmwareList(AllTypesQuery allTypesQuery)
        {
            List<DriverDetailResponse> serverFirmwareList = new List<DriverDetailResponse>();
            List<DriverDetailResponse> detailResponses = new List<DriverDetailResponse>();
            DriverDetailResponse driverDetailResponse = new DriverDetailResponse();
            try
            {
                driverDetailResponse = _serverQueryService.GetLatestFirmware(allTypesQuery);
                // A response without a DriverName is not stored, but it is still returned.
                if (driverDetailResponse != null && driverDetailResponse.DriverName != null) 
                {
                    int[] toBeStoredFirmwareResponseID = new int[1] { driverDetailResponse.Id };
                    var toBeStoredFirmwareResponse = new List<DriverDetailResponse> { driverDetailResponse };
                    var storedResponseIds = CompareDbAndLocalIds(toBeStoredFirmwareResponseID, out detailResponses);
                    if (storedResponseIds.Length != 0)
                    {
                        try
                        {
                            InsertValidDriverDetail(toBeStoredFirmwareResponse);
                        }
                        catch (Exception e)
                        {
                            _logger.Warn(e, "[DB] Insert driver detail for firmware failed.");
                        }
                        serverFirmwareList.AddRange(toBeStoredFirmwareResponse);
                    }
                    serverFirmwareList.AddRange(detailResponses);
                }
            }
            catch (Exception exception)
            {
                // All three branches rethrow; they differ only in log level and message.
                if (exception is WebException || exception is HttpRequestException
                    || exception is QueryExeption)
                {
                    _logger.Warn(exception, "Web error happened when query driver server with firmware.");
                    throw;
                }
                else if (exception is JsonException)
                {
                    _logger.Warn(exception, "Get firmware with json error");
                    throw;
                }
                else
                {
                    _logger.Error(exception, "Non-web error happened when searching firmware: ");
                    throw;
                }
            }
            return driverDetailResponse;
        }

        /// <summary>
        /// Asks the server for the latest driver IDs grouped by category name, then builds one list
        /// from fetched and stored responses. Fetched responses for a category come before the
        /// stored ones for that category.
        /// </summary>
        public IList<DriverDetailResponse> GetServerDriverList(AllTypesQuery allTypesQuery)
        {
            List<DriverDetailResponse> serverDriverList = new List<DriverDetailResponse>();
            List<DriverDetailResponse> responsesInDB;
            try
            {
                Dictionary<string, List<int>> driverIDs =
                    _serverQueryService.GetLatestDriversTypes(allTypesQuery);
                if (driverIDs != null)
                {
                    foreach (string category in driverIDs.Keys)
                    {
                        // Spaces become underscores before parsing, so a key "A B" is matched
                        // against an enum member named "A_B". Keys that still do not parse are
                        // logged and skipped.
                        if (Enum.TryParse(category.Replace(' ', '_'), out DriverCategory categoryEnum))
                        {
                            var storedResponseIds = CompareDbAndLocalIds(driverIDs[category].ToArray(), out responsesInDB);
                            if (storedResponseIds.Length != 0)
                            {
                                CertainIdsQuery certainIdsQuery = new CertainIdsQuery();
                                certainIdsQuery.ids = storedResponseIds;
                                certainIdsQuery.os = _machineInfo
                                    .GetMachineInfo(MachineInfoType.Os);
                                // Only the IDs missing from the repository, or stored without a
                                // link, are requested, together with the machine's OS. Each result
                                // is tagged with the parsed category before it is stored.
                                var toBeStoredDriverResponse =
                                    _serverQueryService.GetDriversWithCertainIds(certainIdsQuery);
                                toBeStoredDriverResponse.ForEach(x => x.Category = categoryEnum);
                                try
                                {
                                    InsertValidDriverDetail(toBeStoredDriverResponse);
                                }
                                catch (Exception e)
                                {
                                    _logger.Warn(e, "Insert driver detail for " + $"{category}" + " failed.");
                                }

                                serverDriverList.AddRange(toBeStoredDriverResponse);

                            }
                            serverDriverList.AddRange(responsesInDB);
                        }
                        else
                        {
                            _logger.Warn("Cannot parse category [" + $"{category.Replace(' ', '_')}" + "] to enum correctly.");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Web and query failures propagate to the caller. Any other failure discards what
                // was gathered so far and returns an empty list.
                if (e is WebException || e is HttpRequestException || e is QueryExeption)
                {
                    _logger.Warn(e, "Web error happened when query driver server.");
                    throw;
                }
                else
                {
                    _logger.Error(e, "Non-web error happened: ");
                    serverDriverList = new List<DriverDetailResponse>();
                }
            }
            return serverDriverList;
        }

        /// <summary>
        /// Reads the repository, then passes the whole batch to Update. Exceptions are left to the
        /// callers, which log them and carry on.
        /// </summary>
        private void InsertValidDriverDetail(IEnumerable<DriverDetailResponse> toBeStoredDriverResponse)
        {
            _repository.GetRepositoryForDetailResponse().Read();
            _repository.GetRepositoryForDetailResponse().Update(toBeStoredDriverResponse.ToList());
        }

        /// <summary>
        /// Splits the requested IDs into those that must be fetched, which are returned, and stored
        /// entries to reuse, which go to detailResponses. For example, with IDs [5, 7, 9], where 5
        /// is stored with a link and 7 is stored with an empty link, the result is [7, 9] and
        /// detailResponses holds 5. Entry 7 is deleted from the repository so it can be stored
        /// again.
        /// </summary>
        private int[] CompareDbAndLocalIds(int[] certainIdsQueryIds, out List<DriverDetailResponse> detailResponses)
        {
            List<int> remindIds = new List<int>();
            List<DriverDetailResponse> responsesInDb = new List<DriverDetailResponse>();
            IRepository<DriverDetailResponse> repo = _repository.GetRepositoryForDetailResponse();
            // The repository is read once, and every ID is matched against this snapshot by Id.
            var allInDb = repo.Read().ToList();
            foreach (var id in certainIdsQueryIds)
            {
                var existingInDb = allInDb.FirstOrDefault(x => x.Id == id);
                if (existingInDb == null)
                {
                    remindIds.Add(id);
                }
                else if (string.IsNullOrEmpty(existingInDb.Link))
                {
                    repo.Delete(existingInDb);
                    remindIds.Add(id);
                }
                else
                {
                    responsesInDb.Add(existingInDb);
                }
            }
            detailResponses = responsesInDb;
            return remindIds.ToArray();
        }
    }
}
