/*
 * Removes a driver package by running pnputil with /delete-driver and /uninstall for the name
 * given to the constructor. The name is checked against a character whitelist before it goes on
 * the command line. An invalid name, a nonzero exit code or an exception is logged, and Execute
 * still returns an empty string.
 */
using IxmeNix.Interface;
using NLog;
using System;
using System.Text.RegularExpressions;
using DalneLia.Diagnostics;

namespace DriverCommand.Comm
{
    class DeleteDriverCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly string _driverName;

        public DeleteDriverCommand(string driverName)
        {
            _driverName = driverName;
        }

        public string Execute()
        {
            _logger.Info("Start to delete driver.");
            try
            {
                if (!IsValidDriverName(_driverName))
                {
                    _logger.Error("Failed to delete driver.");
                    _logger.Error("Delete driver error info: invalid driver name.");
                    return "";
                }
                // The name is concatenated into the argument string, which is why validation must
                // run first. For example, "oem12.inf" gives "/delete-driver oem12.inf /uninstall".
                var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode
                    (@"C:\windows\system32\pnputil.exe", "/delete-driver " + _driverName + " /uninstall", "");
                // StartProcess returns the process result and puts the redirected output in dOut.
                // A result of 0 is treated as success, and dOut is logged only on failure.
                int result = new DotNetProcess().StartProcess(startInfo, out var dOut);
                if (result == 0)
                {
                    _logger.Info("Delete driver successfully.");
                }
                else
                {
                    _logger.Error("Failed to delete driver.");
                    _logger.Error("Delete driver error info: " + dOut);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to delete driver.");
            }

            return "";
        }

        private static bool IsValidDriverName(string driverName)
        {
            // Accepts one or more ASCII letters, digits, underscores, dots or hyphens with no
            // spaces. "oem12.inf" passes, while "oem 12.inf" and "a;b" fail. Null or empty input
            // fails before the regex runs.
            return !string.IsNullOrEmpty(driverName) && Regex.IsMatch(driverName, @"^[A-Za-z0-9_.\-]+$");
        }
    }
}
