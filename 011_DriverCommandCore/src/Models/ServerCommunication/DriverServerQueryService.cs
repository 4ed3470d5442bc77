/*
 * Fetches driver, firmware and device-icon data from a remote driver service and posts user
 * feedback to it, using RestSharp for HTTP and Newtonsoft.Json for payloads. Most calls run
 * through a re-authentication wrapper that first makes sure a bearer token is cached in
 * ProfileToken, runs the request, and on a 401 fetches a fresh token and retries once. Driver,
 * icon and feedback calls authenticate with _driverQueryUrl credentials. Firmware lookup instead
 * fetches its own token from _firmwareQueryUrl on every call and maps the returned BIOS record
 * into the same DriverDetailResponse shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using DalneLia.Collections;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.DAL;
using static DriverCommand.DAL.BIOSDetails;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using RestSharp.Authenticators;

namespace DriverCommand.Core.Models.ServerCommunication
{
    public class DriverServerQueryService: IServerQueryService, IDriverQueryService
    {
        private readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly DriverQueryUrl _driverQueryUrl;
        private readonly DriverQueryUrl _firmwareQueryUrl;
        private readonly string _requestParamAppJsonKey = "application/json";


        /// <summary>
        /// Cached bearer token shared by every driver, icon and feedback request; it is empty until
        /// GetAuthentication first runs.
        /// </summary>
        private string ProfileToken { get; set; }
        private bool HasAuthorization => !string.IsNullOrEmpty(ProfileToken);

        public DriverServerQueryService(DriverQueryUrl driverQueryUrl, DriverQueryUrl firmwareQueryUrl)
        {
            _driverQueryUrl = driverQueryUrl;
            _firmwareQueryUrl = firmwareQueryUrl;
        }

        public Dictionary<string, List<int>> GetLatestDriversTypes(AllTypesQuery allTypesQuery)
        {
            // Runs the inner query through ReAuthHelper, passing GetAuthentication as the second
            // argument instead of using this class's own ReAuthExceutor.
            return ReAuthHelper.ReAuthExceutor(
                () => GetLatestDriversTypesInner(allTypesQuery),
                GetAuthentication);
        }

        public List<DriverDetailResponse> GetDriversWithCertainIds(CertainIdsQuery certainIdsQuery)
        {
            return ReAuthHelper.ReAuthExceutor(
                () => GetDriversWithCertainIdsInner(certainIdsQuery),
                GetAuthentication);
        }

        /// <summary>
        /// Posts the credential object's properties as request parameters and returns the access
        /// field of the JSON reply; a transport error is rethrown as is.
        /// </summary>
        public string GetToken(Authentication authentication)
        {
            var client = GetClient();
            var request = new RestRequest(_driverQueryUrl.GetTokenUrl, Method.Post);
            request.AddObject(authentication);
            var response = client.Execute(request);
            if (response.ErrorException is null)
            {
                return JsonConvert.DeserializeObject<AuthenticationResponse>(response.Content).access;
            }
            else
            {
                throw response.ErrorException;
            }
        }

        public DriverDetailResponse GetLatestFirmware(AllTypesQuery allTypesQuery)
        {
            _logger.Trace("GetLatestFirmware");
            DriverDetailResponse driver = new DriverDetailResponse();
            try
            {
                // This token is not cached in ProfileToken, so each firmware lookup authenticates
                // again with the firmware credentials.
                string profileToken = GetToken(_firmwareQueryUrl.Authentication);

                var options = new RestClientOptions
                {
                    MaxTimeout = -1,
                };
                var client = new RestClient(options);
                client.AddDefaultHeader("Authorization", $"Bearer {profileToken}");
                // The URL is built by plain concatenation, for example base + "M1" + "/latest/"
                // for model "M1".
                var request = new RestRequest(_firmwareQueryUrl.GetLatestBIOSFromModelUrl + allTypesQuery.model + "/latest/", Method.Get);
                foreach (var sev in allTypesQuery.Severity_in.OrEmptyIfNull())
                {
                    // Each severity becomes its own repeated "severity" query parameter.
                    request.AddParameter("severity", sev, ParameterType.QueryString);
                }

                string response = client.Execute(request).Content;
                RootBIOSDetail rootBIOSDetail = JsonConvert.DeserializeObject<RootBIOSDetail>(response);
                // With no BIOS files, the empty DriverDetailResponse created above is returned.
                if (rootBIOSDetail.BiosFiles is null) { return driver; }
                foreach (var f in rootBIOSDetail.BiosFiles)
                {
                    // The match is case-sensitive, and every matching file overwrites driver, so
                    // with files a.bin, b.exe and c.exe the result describes c.exe.
                    if (f.Filename.EndsWith(".exe"))
                    {
                        var bios = (Id: f.Id, Severity: rootBIOSDetail.Severity, Filename: "BIOS Update for Windows", Link: f.Link, Category: DriverCategory.Firmware, Size: f.Size, Sumversion: 1, Version: rootBIOSDetail.Version);
                        driver = new DriverDetailResponse
                        {
                            Id = bios.Id,
                            Vendor = "BRIVERIA",
                            Severity = bios.Severity,
                            Name_eng = bios.Filename,
                            Name_chs = bios.Filename,
                            Name_cht = bios.Filename,
                            Install_command = f.Filename,
                            Reg_key = "",
                            Link = bios.Link,
                            Category = bios.Category,
                            Size = bios.Size,
                            Internal_category = "BIOS",
                            Inf = new List<string>(),
                            Mechanism = MechanismCategory.BIOS,
                        };
                        driver.SetAttribute(bios.Version);
                        _logger.Trace("BIOS Filename: " + f.Filename);
                    }
                }
                return driver;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Get DriverDetailResponse from bios error.");
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// A new client is built for each request, asking for gzip-compressed responses.
        /// </summary>
        private static RestClient GetClient()
        {
            var client = new RestClient();
            client.AddDefaultHeader("Accept-Encoding", "gzip");
            return client;
        }

        private Dictionary<string, List<int>> GetLatestDriversTypesInner(AllTypesQuery allTypesQuery)
        {
            var client = GetClient();
            var request = new RestRequest(_driverQueryUrl.GetLatestDriversUrl, Method.Get);
            request.AddParameter("os", allTypesQuery.os);
            request.AddParameter("model", allTypesQuery.model);
            foreach (var cate in allTypesQuery.category.OrEmptyIfNull())
            {
                // Firmware is skipped here because firmware comes from GetLatestFirmware; other
                // names have underscores turned into spaces, so "Audio_Driver" is sent as "Audio
                // Driver".
                if (cate == DriverCategory.Firmware.ToString()) { continue; }
                request.AddParameter("category", cate.Replace('_', ' '));
            }

            foreach (var sev in allTypesQuery.Severity_in.OrEmptyIfNull())
            {
                request.AddParameter("severity", sev);
            }

            // Relies on ProfileToken having been set by the caller's authentication step.
            client.Authenticator = new JwtAuthenticator(ProfileToken);
            var response = client.Execute(request);

            // Only HttpRequestException is rethrown, so ReAuthExceutor can read its StatusCode;
            // any other error falls through to deserializing the response content.
            if (response.ErrorException is HttpRequestException hre)
            {
                throw hre;
            }
            else
            {
                return JsonConvert.DeserializeObject<Dictionary<string, List<int>>>(response.Content);
            }
        }

        private List<DriverDetailResponse> GetDriversWithCertainIdsInner(CertainIdsQuery certainIdsQuery)
        {
            var client = GetClient();
            var request = new RestRequest(_driverQueryUrl.GetDriverDetailsUrl, Method.Get);

            foreach (var id in certainIdsQuery.ids.OrEmptyIfNull())
            {
                request.AddParameter("ids", id);
            }
            // The os filter is only sent when it is given; ids repeat as one "ids" parameter per
            // value.
            if (!string.IsNullOrEmpty(certainIdsQuery.os))
            {
                request.AddParameter("os", certainIdsQuery.os);
            }

            client.Authenticator = new JwtAuthenticator(ProfileToken);
            var response = client.Execute(request);

            if (response.ErrorException is HttpRequestException hre)
            {
                throw hre;
            }
            else
            {
                return JsonConvert.DeserializeObject<List<DriverDetailResponse>>(response.Content);
            }
        }

        public Dictionary<string, string> GetDeviceIcon(IconQuery iconQuery)
        {
            Func<Dictionary<string, string>> action = () => GetDeviceIconInner(iconQuery);
            return ReAuthExceutor(action);
        }

        private Dictionary<string, string> GetDeviceIconInner(IconQuery iconQuery)
        {
            var client = GetClient();
            // Builds base/name/field/ with a trailing slash after the field.
            var request = new RestRequest(Path.Combine(_driverQueryUrl.GetDeviceIconUrl, iconQuery.name, iconQuery.field + "/"), Method.Get);
            client.Authenticator = new JwtAuthenticator(ProfileToken);
            var response = client.Execute(request);

            if (response.ErrorException is HttpRequestException hre)
            {
                throw hre;
            }
            else
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
            }
        }

        /// <summary>
        /// Ensures a token exists and runs the action. On 401 it forces a new token and retries
        /// exactly once, and a failure on that retry propagates without logging. Other HTTP errors
        /// and non-HTTP errors are logged and rethrown.
        /// </summary>
        private T ReAuthExceutor<T>(Func<T> action)
        {
            GetAuthentication();
            var result = default(T);
            try
            {
                result = action();
            }
            catch (HttpRequestException hre)
            {
                if (hre.StatusCode == HttpStatusCode.Unauthorized)
                {
                    GetAuthentication(isExpired: true);
                    result = action();
                }
                else
                {
                    _logger.Error(
                        hre,
                        $"A network error occurred with error code: {hre.StatusCode}"
                        );
                    throw hre;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "A non-network error occurred.");
                throw e;
            }
            return result;
        }

        private void GetAuthentication(bool isExpired = false)
        {
            // The non-short-circuit | has the same result here as ||: a token is fetched when none
            // is cached or when the caller reports it expired.
            if (!HasAuthorization | isExpired)
            {
                try
                {
                    ProfileToken = GetToken(_driverQueryUrl.Authentication);
                }
                catch (Exception e)
                {
                    // Any token failure is wrapped in QueryExeption with the cause as inner
                    // exception.
                    throw new QueryExeption("Fail to get authorization. Exception: ", e);
                }
            }
        }

        public void SendingFeedbackToServer(UserFeedback feedback)
        {
            Func<bool> action = () => SendingFeedbackToServerInner(feedback);
            // The bool result is discarded; the inner method returns true only so it fits Func<T>.
            ReAuthExceutor(action);
        }

        private bool SendingFeedbackToServerInner(UserFeedback feedback)
        {
            var client = GetClient();

            client.Authenticator = new JwtAuthenticator(ProfileToken);
            var request = new RestRequest(_driverQueryUrl.GetUploadFeedbackUrl, Method.Post);
            request.RequestFormat = DataFormat.Json;

            string jsonFeedback = JsonConvert.SerializeObject(feedback);
            // With a RequestBody parameter, RestSharp uses the parameter name as the body's
            // content type, so the serialized feedback is sent as application/json.
            request.AddParameter(_requestParamAppJsonKey, jsonFeedback, ParameterType.RequestBody);

            var response = client.Execute(request);
            if (response.ErrorException is HttpRequestException hre)
            {
                throw hre;
            }

            return true;
        }
    }
}
