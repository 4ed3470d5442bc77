/*
 * Typed accessors over registry values kept under the application's key, each a static wrapper
 * that validates its arguments and forwards to the base class with the assembly name as the
 * application key. Callers pass the IRegistry, so they choose which registry backs the values.
 * Policy-generation dates are stored as formatted text under one key per query type. The update
 * mode is read from a stored value that may be an encrypted token or a plain enum name, and the
 * verified flag and last language are simple string values.
 */
using System;
using DriverCommand.Core.Kernel.Parameter;
using Microsoft.Win32;
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Models.ServerCommunication;
using DalneLia.CCSystem.Validator;
using DalneLia.Registry;
using IxmeNix.Parameter;
using IxmeNix.Kernel;
using QueryType = IxmeNix.Kernel.QueryType;
using UpdateMode = IxmeNix.Kernel.UpdateMode;
using AppParameter = DriverCommand.Core.Kernel.Parameter.AppParameter;

namespace DriverCommand.Core.Kernel.Registry
{
    public sealed class DriverCommandRegistry : BriveriaRegistry
    {
        private static readonly string _appName = AppParameter.AssemblyName;

        private static readonly string _lastSelectedLangSymbol = "last_selected_language";

        internal static readonly string UpdateModeSymbol = "update_mode";

        internal static readonly string DeviceVerifiedSymbol = "device_verified";

        internal static readonly string LastPolicyGenerationPrefix = "last_policy_generation_";

        /// <summary>
        /// DateTime.MaxValue means unset: SetPolicyGenerationDate then writes DateTime.Now, and
        /// otherwise it writes this fixed time, so tests can pin the stored date.
        /// </summary>
        internal static DateTime NowForTest { get; set; } = DateTime.MaxValue;

        public static bool RepairRegistryPath(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            return RepairRegistryPath(registry, _appName);
        }
        
        /// <summary>
        /// return specified command's last generation date. Returns <see cref="DateTime.MinValue"/> if there's no record.
        /// </summary>
        public static DateTime GetPolicyGenerationDate(IRegistry registry, QueryType type)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var key = GetPolicyGenerationSymbol(type);
            var dateStr = GetValue(registry, key);
            // A missing, empty or unparseable value maps to DateTime.MinValue instead of an
            // exception. Parsing uses the current culture while writing uses DeviceDateFormat, so
            // a stored text that the current culture cannot read back also yields MinValue.
            return (!string.IsNullOrEmpty(dateStr) && DateTime.TryParse(dateStr, out var date)) ? date : DateTime.MinValue;
        }

        /// <summary>
        /// set specified command's last generatoin date, DateTime.Now by default.
        /// </summary>
        public static void SetPolicyGenerationDate(IRegistry registry, QueryType type)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var key = GetPolicyGenerationSymbol(type);
            var now = NowForTest == DateTime.MaxValue ?  DateTime.Now : NowForTest;
            // Stored as text in DeviceDateFormat rather than as a native date value.
            var nowStr = now.ToString(SystemToolParameter.DeviceDateFormat);

            SetValue(registry, key, nowStr);
        }

        #region Update Mode

        public static UpdateMode GetUpdatedMode(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var usedMode = GetValue(registry, UpdateModeSymbol);
            // Encrypted tokens are tried first and are the only way to reach debug, silent or
            // releaseVerification.
            var realMode = UpdateModeHelper.DecrypMode(usedMode);
            if (realMode != UpdateMode.None)
            {
                return realMode;
            }
            // A plain name for one of those three modes is refused and falls through to None,
            // while a plain name such as stable is accepted. This Enum.TryParse overload is
            // case-sensitive and also accepts numeric text, so "Stable" fails but "1" parses, even
            // to an undefined value.
            if (Enum.TryParse(usedMode, out UpdateMode mode) && mode is not (UpdateMode.debug or UpdateMode.silent or UpdateMode.releaseVerification))
            {
                return mode;
            }
            return UpdateMode.None;
        }

        #endregion

        #region Device Verified Result

        public static bool GetDeviceVerifiedResult(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            // True only when the stored text equals "True", ignoring case; a null or any other
            // value gives false. SetDeviceVerifiedResult writes True or False, so the two
            // round-trip.
            return GetValue(registry, DeviceVerifiedSymbol)?.Equals($"{true}", StringComparison.OrdinalIgnoreCase)
                   == true;
        }

        public static void SetDeviceVerifiedResult(IRegistry registry, bool verified)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            SetValue(registry, DeviceVerifiedSymbol, $"{verified}");
        }

        #endregion

        #region Last Selected Language

        public static string? GetLastSelectedLanguage(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            return GetValue(registry, _lastSelectedLangSymbol);
        }

        /// <summary>
        /// set the last selected language.
        /// </summary>
        public static void SetLastSelectedLanguage(IRegistry registry, string lang)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            SetValue(registry, _lastSelectedLangSymbol, lang);
        }
        #endregion

        #region Create/Delete/GetSubkeyNames

        public static void CreateSubKey(IRegistry registry, string subKeyName)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(subKeyName, nameof(subKeyName));

            // Uses the same empty windows argument that SetValue and GetValue default to.
            CreateSubKey(registry, _appName, "", subKeyName);
        }

        public static void DeleteSubKey(IRegistry registry, string subKeyName)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(subKeyName, nameof(subKeyName));

            DeleteSubKey(registry, _appName, "", subKeyName);
        }

        public static string[] GetSubKeyNames(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            return GetSubKeyNames(registry, _appName, "");
        }

        #endregion

        #region Set/GetValue

        public static void SetValue(IRegistry registry, string key, object value, string windows = "")
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(key, nameof(key));

            // The windows argument goes to the base call unchanged; every call inside this class
            // leaves it at the empty default.
            SetValue(registry, _appName, windows, key, value);
        }

        public static string? GetValue(IRegistry registry, string key, string windows = "")
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(key, nameof(key));

            return GetValue(registry, _appName, windows, key);
        }
        #endregion

        /// <summary>
        /// For a member named Driver the key is last_policy_generation_driver; because of the
        /// lower-casing, member names that differ only in case would share one key.
        /// </summary>
        private static string GetPolicyGenerationSymbol(QueryType type)
            => LastPolicyGenerationPrefix + type.ToString().ToLower();
    }
}
