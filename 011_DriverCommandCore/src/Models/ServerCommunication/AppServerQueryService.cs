/*
 * Queries an update server over HTTP with RestSharp. It first exchanges the Token held in
 * AppQueryUrl for a profile token at the token URL, then sends that token as a "JWT" Authorization
 * header when posting an update policy or fetching one profile detail. Each public query hands its
 * inner request and GetAuthorization to ReAuthHelper.ReAuthExceutor. The inner requests use
 * whatever GetAuthorization last stored in ProfileToken and never fetch a token themselves. They
 * log and swallow failures and return null, except for an HttpRequestException with status 401,
 * which escapes. Token failures surface as QueryExeption, which CheckConnectionStatus maps to a
 * ConnectionStatus.
 */
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using DriverCommand.Core.Models.Update;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace DriverCommand.Core.Models.ServerCommunication
{
    /// <summary>
    /// Provide an interface for get data from BRIVERIA Update servers; the update engine (IxmeNix)
    /// queries the same server through IUpdateQuery.
    /// </summary>
    public class AppServerQueryService : IAppUpdateQuery, IUpdateQuery
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly AppQueryUrl _updateQueryUrl;
        /// <summary>
        /// Shared state: only GetAuthorization writes it, and both inner queries read it into their
        /// Authorization header, so a query sends whichever token was fetched last.
        /// </summary>
        private string ProfileToken { get; set; }
        /// <summary>
        /// Null and empty both count as no token, which makes GetAuthorization fetch one.
        /// </summary>
        private bool HasAuthorization { get { return !string.IsNullOrEmpty(ProfileToken); } }
        private readonly string _requestHeaderUserAgentKey = "User-Agent";
        /// <summary>
        /// Built once per instance from the assembly name and the version with dots turned into
        /// underscores, so version 1.4.2 appears as 1_4_2 in the header.
        /// </summary>
        private readonly string _requestHeaderUserAgentVal = "Briveria Update Hub " + DriverCommand.Core.Kernel.Parameter.AppParameter.AssemblyName + "-" + DriverCommand.Core.Kernel.Parameter.AppParameter.AppVersion.Replace(".","_");
        private readonly string _requestHeaderAuthKey = "Authorization";
        private readonly string _requestParamAppJsonKey = "application/json";

        public AppServerQueryService(AppQueryUrl appQueryUrl)
        {
            _updateQueryUrl = appQueryUrl;
            // SecurityProtocol is a process-wide static setting, and it is assigned again each
            // time an instance is constructed.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        public PolicyResponse GetPolicyResponse(UpdatePolicy updatePolicy)
        {

            // The inner query and GetAuthorization are both handed to ReAuthHelper.ReAuthExceutor;
            // the inner query only reads ProfileToken as it stands.
            return ReAuthHelper.ReAuthExceutor(() => { return GetPolicyResponseInner(updatePolicy); }, GetAuthorization);
        }

        public ProfileDetail GetProfileDetail(Profile profile)
        {
            // profile.ID is read only when the lambda runs inside ReAuthExceutor, so a null
            // profile fails there rather than here.
            return ReAuthHelper.ReAuthExceutor(() => { return GetProfileDetailInner(profile.ID); }, GetAuthorization);
        }

        public ProfileDetail GetProfileDetail(int profileId)
        {
            return ReAuthHelper.ReAuthExceutor(() => { return GetProfileDetailInner(profileId); }, GetAuthorization);
        }

        /// <summary>
        /// Nothing asks for descriptions, and the server's profile endpoints hold none apart from the
        /// detail's DescriptionUrl.
        /// </summary>
        public DescriptionCollection GetDescriptions(DescriptionRequest description)
        {
            throw new NotSupportedException("The app release server has no description query.");
        }

        /// <summary>
        /// Asks the server for a new token: Success when it gives one, otherwise why it could not.
        /// </summary>
        public ConnectionStatus CheckConnectionStatus()
        {
            try
            {
                // Passing true forces a fresh token even when one is held; on success ProfileToken
                // is replaced, and on failure the old token stays as it was.
                GetAuthorization(true);
                return ConnectionStatus.Success;
            }
            catch (QueryExeption e)
            {
                // GetAuthorization wraps GetToken's QueryExeption, which in turn wraps the
                // original error, so an HttpRequestException from GetToken sits two levels down;
                // any other cause leaves httpError null.
                var httpError = e.InnerException?.InnerException as HttpRequestException;
                _logger.Warn(e, "Cannot connect the app release server.");
                // With httpError null, every arm but the last fails and the result is
                // CannotConnectServer. An HttpRequestException whose error kind is neither name
                // resolution nor secure connection, but whose StatusCode is 404, gives NotFound.
                return httpError?.HttpRequestError switch
                {
                    HttpRequestError.NameResolutionError => ConnectionStatus.CannotResolveServerAddress,
                    HttpRequestError.SecureConnectionError => ConnectionStatus.CertificateIsInvalid,
                    _ when httpError?.StatusCode == HttpStatusCode.NotFound => ConnectionStatus.NotFound,
                    _ => ConnectionStatus.CannotConnectServer
                };
            }
        }

        #region -  Inner Functions  -
        private PolicyResponse GetPolicyResponseInner(UpdatePolicy updatePolicy)
        {
            PolicyResponse policyResponse = null;
            try
            {
                var client = new RestClient();
                var request = new RestRequest(_updateQueryUrl.ProfileQuerysUrl, Method.Post);
                request.RequestFormat = DataFormat.Json;
                
                request.AddHeader(_requestHeaderUserAgentKey, _requestHeaderUserAgentVal);
                // The header value is "JWT " followed by ProfileToken; when no token is held it
                // carries only the prefix.
                request.AddHeader(_requestHeaderAuthKey, $"JWT {ProfileToken}");
        
                request.AddParameter(_requestParamAppJsonKey, JsonConvert.SerializeObject(updatePolicy), ParameterType.RequestBody);
                var response = client.Execute(request);
                // Only an HttpRequestException reported by RestSharp is rethrown; any other
                // outcome goes on to deserialising whatever Content holds.
                var httpErrorObject = response.ErrorException as System.Net.Http.HttpRequestException;

                if (httpErrorObject != null)
                {
                    _logger.Error($"[GetPolicyResponseInner] Exception occurred while querying PolicyResponse. Exception: {httpErrorObject.Message}");
                    throw httpErrorObject;
                }

                // If Content is null or is not valid JSON for PolicyResponse, the exception is
                // caught below and null is returned.
                policyResponse = JsonConvert.DeserializeObject<PolicyResponse>(response.Content);

            }
            catch (Exception e) when (!(e is HttpRequestException { StatusCode: HttpStatusCode.Unauthorized }))
            {
                _logger.Error($"[GetPolicyResponseInner] Exception occurred while querying PolicyResponse. Exception: {e.Message}");
            }
            return policyResponse;
        }

        private ProfileDetail GetProfileDetailInner(int profileId)
        {
            ProfileDetail profileDetail = null;
            try
            {
                var client = new RestClient();
                // Path.Combine adds no separator when ProfileQuerysUrl already ends with '/', so
                // ".../profiles/" and id 42 give ".../profiles/42/".
                var request = new RestRequest(System.IO.Path.Combine(_updateQueryUrl.ProfileQuerysUrl, profileId.ToString() + '/'), Method.Get);

                request.AddHeader(_requestHeaderUserAgentKey, _requestHeaderUserAgentVal);
                request.AddHeader(_requestHeaderAuthKey, $"JWT {ProfileToken}");

                var response = client.Execute(request);
                var httpErrorObject = response.ErrorException as System.Net.Http.HttpRequestException;

                if (httpErrorObject != null)
                {
                    _logger.Error($"[GetProfileDetailInner] Exception occurred while querying DriverCommand.Core.Models.Update.ProfileDetail. Exception: {httpErrorObject.Message}");
                    throw httpErrorObject;
                }

                profileDetail = JsonConvert.DeserializeObject<ProfileDetail>(response.Content);

            }
            catch (Exception e) when (!(e is HttpRequestException { StatusCode: HttpStatusCode.Unauthorized }))
            {
                _logger.Error($"[GetProfileDetailInner] Exception occurred while querying DriverCommand.Core.Models.Update.ProfileDetail. Exception: {e.Message}");
            }
            return profileDetail;
        }

        /// <summary>
        /// Get Authorization from Update server
        /// Only get it when :
        /// 1. No token is held yet
        /// 2. Token expired
        /// </summary>
        /// <param name="isExpired"></param>
        private void GetAuthorization(bool isExpired = false)
        {
            // A token is fetched when none is held or when isExpired is true; otherwise the call
            // does nothing. The single | evaluates both sides, which gives the same result as ||
            // for two bools.
            if (!HasAuthorization | isExpired)
            {
                // The key exchanged for a token always comes from AppQueryUrl, never from an
                // earlier profile token.
                var token = _updateQueryUrl.Token;
                var queryTokenBody = new QueryTokenBody
                {
                    Token = token
                };

                try
                {
                    ProfileToken = GetToken(queryTokenBody);
                }
                catch (Exception e)
                {
                    var message = $"[GetAuthorization] Fail to get authorization. Exception: {e.Message}";
                    _logger.Error(message);
                    // This second wrapping produces the two-level nesting that
                    // CheckConnectionStatus unpicks.
                    throw new QueryExeption(message, e);
                }
            }
        }

        /// <summary>
        /// Get Token from UpdateServer
        /// </summary>
        /// <param name="queryTokenBody">Parameter to get token</param>
        /// <returns>Token</returns>
        /// <exception cref="QueryExeption">Throw when query exception occurs.</exception>
        private string GetToken(QueryTokenBody queryTokenBody)
        {
            string token;
            try
            {
                var client = new RestClient();
                var request = new RestRequest(_updateQueryUrl.TokenQueryUrl, Method.Post);
                request.RequestFormat = DataFormat.Json;

                request.AddHeader(_requestHeaderUserAgentKey, _requestHeaderUserAgentVal);
                request.AddParameter(_requestParamAppJsonKey, JsonConvert.SerializeObject(queryTokenBody), ParameterType.RequestBody);
                var response = client.Execute(request);
                var httpErrorObject = response.ErrorException as System.Net.Http.HttpRequestException;

                if (httpErrorObject != null)
                {
                    _logger.Error($"[GetToken] Exception occurred while querying Token. Exception: {httpErrorObject.Message}");
                    throw httpErrorObject;
                }

                // The response must be a flat JSON object of strings. A missing "token" key throws
                // KeyNotFoundException, and null Content makes deserialising throw; either way the
                // error is wrapped in QueryExeption below.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
                token = dict["token"];
            }
            catch (Exception e)
            {
                // Every failure, including the rethrown HttpRequestException, becomes a
                // QueryExeption whose inner exception is the original error.
                var message = $"[GetToken] Fail to get Token. Exception: {e.Message}";
                _logger.Error(message);
                throw new QueryExeption(message, e);
            }
            return token;
        }
        #endregion
    }
}
