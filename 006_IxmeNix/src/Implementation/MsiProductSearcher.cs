/*
 * Finds installed Windows Installer products by reading the uninstall subkeys under
 * HKEY_LOCAL_MACHINE through an injectable registry. GetProducts lists their product codes, and
 * GetUpdateRequest reads one product's details into a request. Both go through GetSubKeyNames, so
 * a missing key counts as empty rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DalneLia.Registry;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Parameter;
using NLog;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Lists the installed Windows Installer products from the uninstall keys of the registry (the
    /// 64- and 32-bit views): subkeys named by a product code with WindowsInstaller set to 1.
    /// </summary>
    public class MsiProductSearcher : IProductSearcher
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The 64-bit view comes first. GetUpdateRequest takes the first match, so when both views
        /// hold a product, its values come from this key.
        /// </summary>
        private static readonly string[] _uninstallKeyPaths =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };
        private readonly IRegistry _registry;

        public MsiProductSearcher() : this(new LocalMachineRegistry())
        {
        }

        public MsiProductSearcher(IRegistry registry)
        {
            _registry = registry;
        }

        public List<string> GetProducts()
        {
            // A product present in both views is listed once. Distinct ignores case and keeps the
            // spelling seen first.
            return _uninstallKeyPaths.SelectMany(path => GetSubKeyNames(path)
                    .Where(x => Regex.IsMatch(x, PolicyParameter.ProductCodeRegex) && _registry.GetValue(path + "\\" + x, "WindowsInstaller") == "1"))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Throws ArgumentException when the product is not installed.
        /// </summary>
        public UpdateRequest GetUpdateRequest(string productId)
        {
            // The product id is compared without regard to case, but it is not checked against the
            // product code pattern.
            var keyPath = _uninstallKeyPaths
                .SelectMany(path => GetSubKeyNames(path).Where(x => string.Equals(x, productId, StringComparison.OrdinalIgnoreCase)).Select(x => path + "\\" + x))
                .FirstOrDefault() ?? throw new ArgumentException($"{productId} is not an installed product.", nameof(productId));

            // Missing registry values become empty strings, so callers of the request never see
            // null in these fields.
            return new UpdateRequest()
            {
                ProductCode = productId,
                SoftwareName = _registry.GetValue(keyPath, "DisplayName") ?? "",
                CurrentVersion = _registry.GetValue(keyPath, "DisplayVersion") ?? "",
                Publisher = _registry.GetValue(keyPath, "Publisher") ?? "",
                InstallLocation = _registry.GetValue(keyPath, "InstallLocation") ?? "",
                InstallDate = _registry.GetValue(keyPath, "InstallDate") ?? "",
                RequestType = AppRequestType.StandardMsiPackage
            };
        }

        /// <summary>
        /// A missing uninstall key (or a system without this registry) lists nothing.
        /// </summary>
        private string[] GetSubKeyNames(string keyPath)
        {
            try
            {
                return _registry.GetSubKeyNames(keyPath);
            }
            catch (Exception ex)
            {
                // The failure is logged only at trace level, so an unreadable key does not stop
                // the other view from being searched.
                _logger.Trace(ex, "Cannot list " + keyPath);
                return new string[0];
            }
        }
    }
}
