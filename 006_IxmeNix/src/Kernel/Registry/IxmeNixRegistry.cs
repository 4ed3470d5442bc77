/*
 * Wraps BriveriaRegistry with static helpers that store this app's settings as strings under a key
 * named after the assembly (AppParameter.AssemblyName). Policy generation dates, the update mode,
 * a device-verified flag and the last selected language each have a fixed value name. Each get and
 * set pair shares that name, so a value written by one is read back by the other. Every public
 * method rejects a null registry through ArgumentValidator before touching storage.
 */
using DriverCommand.Core.Kernel.Update;
using IxmeNix.Kernel;
using DalneLia;
using DalneLia.CCSystem;
using DalneLia.CCSystem.Validator;
using DalneLia.Registry;
using IxmeNix.Parameter;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace IxmeNix.Kernel.Registry
{
    public sealed class IxmeNixRegistry : BriveriaRegistry
    {
        internal static readonly string UpdateModeSymbol = "update_mode";
        internal static readonly string DeviceVerifiedSymbol = "device_verified";
        internal static readonly string LastPolicyGenerationPrefix = "last_policy_generation_";
        private static readonly string _appName = AppParameter.AssemblyName;
        private static readonly string _lastSelectedLangSymbol = "last_selected_language";

        /// <summary>
        /// DateTime.MaxValue marks this as unset: while it holds, SetPolicyGenerationDate stamps
        /// DateTime.Now, otherwise it stamps this value instead.
        /// </summary>
        internal static DateTime NowForTest { get; set; } = DateTime.MaxValue;

        public static bool RepairRegistryPath(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            return RepairRegistryPath(registry, _appName);
        }

        public static DateTime GetPolicyGenerationDate(IRegistry registry, QueryType type)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var symbol = GetPolicyGenerationSymbol(type);
            var date = GetValue(registry, symbol);

            // A missing value, or text that DateTime.TryParse cannot read, yields
            // DateTime.MinValue, which sorts before any real stamp. The date is written with
            // SystemToolParameter.DeviceDateFormat but read back with TryParse's culture-based
            // parsing.
            if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, out var p))
                p = DateTime.MinValue;

            return p;
        }

        public static void SetPolicyGenerationDate(IRegistry registry, QueryType type)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var symbol = GetPolicyGenerationSymbol(type);

            // Set the date for testing
            var nowDate = NowForTest == DateTime.MaxValue ? DateTime.Now : NowForTest;

            var newDate = nowDate.ToString(SystemToolParameter.DeviceDateFormat);

            SetValue(registry, symbol, newDate);
        }

        public static UpdateMode GetUpdatedMode(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var input = GetValue(registry, UpdateModeSymbol);

            // A result other than None from UpdateModeHelper.DecrypMode is returned as is; only
            // when it gives None is the raw text parsed as a plain enum name.
            var correct = UpdateModeHelper.DecrypMode(input);
            if (correct != UpdateMode.None) return correct;

            // Plain text naming debug, silent or releaseVerification is refused and falls through
            // to None; any other name Enum.TryParse matches case-sensitively is returned, and
            // numeric text parses too.
            if (Enum.TryParse(input, out UpdateMode mode) &&
                mode != UpdateMode.debug &&
                mode != UpdateMode.silent &&
                mode != UpdateMode.releaseVerification)
            {
                return mode;
            }

            return UpdateMode.None;
        }

        public static bool GetDeviceVerifiedResult(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            var input = GetValue(registry, DeviceVerifiedSymbol);

            // Matches "True" in any letter case, as SetDeviceVerifiedResult writes it via
            // bool.ToString; a missing value (null) or any other text gives false.
            return input?.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public static void SetDeviceVerifiedResult(IRegistry registry, bool verified)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            SetValue(registry, DeviceVerifiedSymbol, verified.ToString());
        }

        public static string GetLastSelectedLanguage(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            return GetValue(registry, _lastSelectedLangSymbol);
        }

        public static void SetLastSelectedLanguage(IRegistry registry, string lang)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            SetValue(registry, _lastSelectedLangSymbol, lang);
        }

        /// <summary>
        /// These new methods hide the base methods of the same name and pass _appName and an empty
        /// string ahead of the subkey, so callers supply only the subkey name.
        /// </summary>
        public static new void CreateSubKey(IRegistry registry, string subKeyName)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(subKeyName, nameof(subKeyName));

            BriveriaRegistry.CreateSubKey(registry, _appName, "", subKeyName);
        }

        public static new void DeleteSubKey(IRegistry registry, string subKeyName)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(subKeyName, nameof(subKeyName));

            BriveriaRegistry.DeleteSubKey(registry, _appName, "", subKeyName);
        }

        public static new string[] GetSubKeyNames(IRegistry registry)
        {
            ArgumentValidator.NotNull(registry, nameof(registry));

            return BriveriaRegistry.GetSubKeyNames(registry, _appName);
        }

        /// <summary>
        /// The windows argument defaults to empty and is passed to the base between the app name
        /// and the key.
        /// </summary>
        public static new void SetValue(IRegistry registry, string key, object value, string windows = "")
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(key, nameof(key));
            BriveriaRegistry.SetValue(registry, _appName, windows, key, value);
        }

        public static new string GetValue(IRegistry registry, string key, string windows = "")
        {
            ArgumentValidator.NotNull(registry, nameof(registry));
            ArgumentValidator.NotNullOrEmpty(key, nameof(key));
            return BriveriaRegistry.GetValue(registry, _appName, windows, key);
        }

        private static string GetPolicyGenerationSymbol(QueryType type)
        {
            // Lowercases the QueryType name after the prefix, so QueryType.OriginalAll maps to the
            // value name last_policy_generation_originalall.
            return LastPolicyGenerationPrefix + type.ToString().ToLower();
        }
    }
}
