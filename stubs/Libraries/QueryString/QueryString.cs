// Stands in for Microsoft.QueryStringDotNET (NuGet package not served here): the QueryString that the toast
// activation code (006 ConsoleNotificationActivator, SelectionActionReceiverBase) parses its arguments with,
// and the toast contents (006 PostponeToastContent) build them with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.QueryStringDotNET
{
    /// <summary>
    /// Pairs read from a "key=value&amp;key2=value2" string; keys and values are URL-decoded.
    /// </summary>
    public class QueryString
    {
        private readonly Dictionary<string, string> _pairs = new();

        /// <summary>
        /// A pair without "=" gets a null value; a later pair with the same key replaces the earlier one.
        /// </summary>
        public static QueryString Parse(string queryString)
        {
            var result = new QueryString();
            foreach (var pair in queryString.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                var key = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? null : Uri.UnescapeDataString(pair.Substring(separator + 1).Replace('+', ' '));
                result._pairs[Uri.UnescapeDataString(key.Replace('+', ' '))] = value;
            }
            return result;
        }

        /// <summary>
        /// Null for a missing key.
        /// </summary>
        public string this[string key] => _pairs.TryGetValue(key, out var value) ? value : null;

        public bool Contains(string key) => _pairs.ContainsKey(key);

        /// <summary>
        /// Adds or replaces a pair; returns this query string.
        /// </summary>
        public QueryString Add(string key, string value)
        {
            _pairs[key] = value;
            return this;
        }

        /// <summary>
        /// "key=value&amp;key2=value2", keys and values URL-encoded, so Parse gives the pairs back.
        /// </summary>
        public override string ToString()
        {
            return string.Join("&", _pairs.Select(x => Uri.EscapeDataString(x.Key) + (x.Value == null ? "" : "=" + Uri.EscapeDataString(x.Value))));
        }
    }
}
