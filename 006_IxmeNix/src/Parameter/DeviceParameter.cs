using System;
using NLog;

namespace IxmeNix.Parameter
{
    public static class DeviceParameter
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Days since Windows was installed on the device (its InstallDate, in seconds since 1970);
        /// 0 when that cannot be read.
        /// </summary>
        public static double ActivatedDays
        {
            get
            {
                try
                {
                    var installDate = SystemToolParameter.Registy.GetValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallDate");
                    return DateTime.Now.Subtract(DateTimeOffset.FromUnixTimeSeconds(long.Parse(installDate)).LocalDateTime).TotalDays;
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "Cannot read the install date of the system.");
                    return 0;
                }
            }
        }
    }
}
