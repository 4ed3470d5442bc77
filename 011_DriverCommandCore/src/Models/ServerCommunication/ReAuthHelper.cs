/*
 * Runs a server call after ensuring authorization, refreshing and retrying once on a 401. It logs
 * other errors and returns the default value instead of throwing them.
 */
using System;
using System.Net;
using System.Net.Http;
using NLog;

namespace DriverCommand.Core.Models.ServerCommunication
{
    public static class ReAuthHelper
    {
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// authorizationFunc(false) runs outside the try, so a failed token fetch reaches the
        /// caller. An exception from the 401 retry also propagates. Any other HttpRequestException
        /// or exception is logged and swallowed, and default(T) is returned, which is null for
        /// reference types.
        /// </summary>
        public static T ReAuthExceutor<T>(Func<T> action, Action<bool> authorizationFunc)
        {
            authorizationFunc(false);
            var result = default(T);
            try
            {
                result = action();
            }
            catch (HttpRequestException hre)
            {
                if (hre.StatusCode == HttpStatusCode.Unauthorized)
                {
                    _logger.Warn("Need to reauth again.");
                    authorizationFunc(true);
                    result = action();
                }
                else
                {
                    _logger.Error(
                        hre,
                        $"A network error occurred with error code: {hre.StatusCode}"
                        );
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "A non-network error occurred.");
            }
            return result;
        }
    }
}
