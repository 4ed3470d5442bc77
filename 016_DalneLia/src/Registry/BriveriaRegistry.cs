using System;
using System.Linq;
using NLog;

namespace DalneLia.Registry
{
    /// <summary>
    /// Keeps a product's settings under SOFTWARE\BRIVERIA\{app}. The "windows" part names a
    /// subkey of the app key (for example a product code; empty for the app key itself) and
    /// "sub" a subkey below that.
    /// </summary>
    public class BriveriaRegistry
    {
        private const string BrandKeyPath = "SOFTWARE\\BRIVERIA";
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Creates the app key when it is missing. False when it cannot be created.
        /// </summary>
        public static bool RepairRegistryPath(IRegistry registry, string app)
        {
            try
            {
                registry.CreateSubKey(ComposeKeyPath(app));
                return true;
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Cannot repair the registry path of " + app);
                return false;
            }
        }

        public static void CreateSubKey(IRegistry registry, string app, string windows, string sub)
        {
            registry.CreateSubKey(ComposeKeyPath(app, windows, sub));
        }

        public static void DeleteSubKey(IRegistry registry, string app, string windows, string sub)
        {
            registry.DeleteSubKey(ComposeKeyPath(app, windows, sub));
        }

        public static string[] GetSubKeyNames(IRegistry registry, string app, string windows = "")
        {
            return registry.GetSubKeyNames(ComposeKeyPath(app, windows));
        }

        public static void SetValue(IRegistry registry, string app, string windows, string key, object value)
        {
            registry.SetValue(ComposeKeyPath(app, windows), key, value);
        }

        public static string GetValue(IRegistry registry, string app, string windows, string key)
        {
            return registry.GetValue(ComposeKeyPath(app, windows), key);
        }

        /// <summary>
        /// Empty parts are left out, so ("App", "", "X") gives SOFTWARE\BRIVERIA\App\X.
        /// </summary>
        private static string ComposeKeyPath(params string[] parts)
        {
            return string.Join("\\", new[] { BrandKeyPath }.Concat(parts.Where(x => !string.IsNullOrEmpty(x))));
        }
    }
}
