/*
 * Implements IRegistry over the hive a subclass supplies, opening and disposing a key per call.
 * Reads, deletes and listings go through OpenExistingKey, while writes create the key path as
 * needed.
 */
using System;
using System.Globalization;
using DalneLia.CCSystem.Validator;
using Microsoft.Win32;

namespace DalneLia.Registry
{
    /// <summary>
    /// IRegistry over one hive of the Windows registry. The hive is opened at each call, so
    /// creating an instance touches nothing.
    /// </summary>
    public abstract class WindowsHiveRegistry : IRegistry
    {
        protected abstract RegistryKey Hive { get; }

        public string GetValue(string keyPath, string valueName)
        {
            using (var key = OpenExistingKey(keyPath))
            {
                var value = key.GetValue(valueName);
                // Non-string values are converted with the invariant culture, so the text does not
                // depend on the machine's locale.
                return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public void SetValue(string keyPath, string valueName, object value)
        {
            using (var key = Hive.CreateSubKey(keyPath))
            {
                key.SetValue(valueName, value);
            }
        }

        public void CreateSubKey(string keyPath)
        {
            // Only the creation is wanted, so the returned handle is disposed at once.
            Hive.CreateSubKey(keyPath).Dispose();
        }

        public void DeleteSubKey(string keyPath)
        {
            // Opening first makes a missing key throw ArgumentNullException, like the other reads,
            // instead of DeleteSubKeyTree's own exception.
            OpenExistingKey(keyPath).Dispose();
            Hive.DeleteSubKeyTree(keyPath);
        }

        public string[] GetSubKeyNames(string keyPath)
        {
            using (var key = OpenExistingKey(keyPath))
            {
                return key.GetSubKeyNames();
            }
        }

        private RegistryKey OpenExistingKey(string keyPath)
        {
            var key = Hive.OpenSubKey(keyPath);
            // OpenSubKey gives null for a missing path; this turns it into the documented
            // ArgumentNullException.
            ArgumentValidator.NotNull(key, nameof(keyPath), $"Registry key {keyPath} does not exist.");
            return key;
        }
    }
}
