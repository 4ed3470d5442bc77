/*
 * Reads a local-machine registry value from a path whose last segment names the value, and returns
 * an empty string when the read fails.
 */
using DalneLia.Registry;
using NLog;

namespace DriverCommand.Core.Models
{
    public static class RegisterHelper
    {
        private static NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A new registry object is created on every access.
        /// </summary>
        private static IRegistry _registry => new LocalMachineRegistry();
        public static string GetValueFromReg(string regkey, string otherkey = null)
        {
            string reg_value = "";
            try
            {
                // E.g. SOFTWARE\A\DisplayVersion gives value name DisplayVersion and path
                // SOFTWARE\A\ with its trailing backslash; otherkey replaces the value name under
                // the same path.
                var reverse = regkey.Split('\\');
                string key_name = reverse[reverse.Length - 1];
                string path = regkey.Substring(0, regkey.Length - key_name.Length);

                if (otherkey == null)
                {
                    reg_value = _registry.GetValue(path, key_name);
                }
                else
                {
                    reg_value = _registry.GetValue(path, otherkey);
                }
                    

            }
            catch
            {
                _logger.Warn("Cannot get registry key correctly: " + regkey + "/" + otherkey);
            }
            return reg_value;
        }
    }
}
