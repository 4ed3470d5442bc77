// Stands in for a hive of the Windows registry (DalneLia.Registry.LocalMachineRegistry /
// CurrentUserRegistry), which this machine does not have: keys and values live in memory only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneLia.Registry;

namespace Stubs.Windows.Registry
{
    public class InMemoryRegistry : IRegistry
    {
        // Normalised key path (case-insensitive, as in the registry) -> values of that key.
        private readonly Dictionary<string, Dictionary<string, object>> _keys =
            new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        public string GetValue(string keyPath, string valueName)
        {
            var values = GetExistingKey(keyPath);
            return values.TryGetValue(valueName ?? "", out var value)
                ? Convert.ToString(value, CultureInfo.InvariantCulture)
                : null;
        }

        public void SetValue(string keyPath, string valueName, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            CreateSubKey(keyPath);
            _keys[Normalise(keyPath)][valueName ?? ""] = value;
        }

        public void CreateSubKey(string keyPath)
        {
            var parts = Split(keyPath);
            for (var i = 1; i <= parts.Length; i++)
            {
                var path = string.Join("\\", parts.Take(i));
                if (!_keys.ContainsKey(path))
                {
                    _keys[path] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                }
            }
        }

        public void DeleteSubKey(string keyPath)
        {
            GetExistingKey(keyPath);
            var path = Normalise(keyPath);
            foreach (var key in _keys.Keys.Where(x => IsSameOrBelow(x, path)).ToList())
            {
                _keys.Remove(key);
            }
        }

        public string[] GetSubKeyNames(string keyPath)
        {
            GetExistingKey(keyPath);
            var depth = Split(keyPath).Length;
            return _keys.Keys
                .Where(x => IsSameOrBelow(x, Normalise(keyPath)) && Split(x).Length == depth + 1)
                .Select(x => Split(x).Last())
                .ToArray();
        }

        private Dictionary<string, object> GetExistingKey(string keyPath)
        {
            if (!_keys.TryGetValue(Normalise(keyPath), out var values))
            {
                throw new ArgumentNullException(nameof(keyPath), $"Registry key {keyPath} does not exist.");
            }

            return values;
        }

        private static bool IsSameOrBelow(string path, string parent)
        {
            return path.Equals(parent, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(parent + "\\", StringComparison.OrdinalIgnoreCase);
        }

        private static string[] Split(string keyPath)
        {
            return keyPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Normalise(string keyPath)
        {
            return string.Join("\\", Split(keyPath));
        }
    }
}
