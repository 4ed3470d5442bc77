using System;
using NLog;

namespace DalneLia.CCSystem
{
    public static class RetryHelper
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs func up to retryTimes times, until one run does not throw, and returns its result.
        /// Each failure is logged to logger (this class's logger when null); the exception of the
        /// last run is thrown on.
        /// </summary>
        public static T DoAndRetryWhenFailed<T>(Func<T> func, ILogger logger = null, int retryTimes = 3)
        {
            logger = logger ?? _logger;

            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return func();
                }
                catch (Exception ex) when (attempt < retryTimes)
                {
                    logger.Warn(ex, $"Attempt {attempt} of {retryTimes} failed, retrying.");
                }
            }
        }
    }
}
