/*
 * Holds one app's id and its texts keyed by language name; HasDefault reports whether a "default"
 * key exists.
 */
using System.Collections.Generic;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class AppDescription
    {
        public AppDescription() { }

        public int ID { get; set; }
        public bool HasDefault { get { return Description.ContainsKey("default"); } }
        public Dictionary<string, LanguageInfo> Description { get; set; } = new Dictionary<string, LanguageInfo>();
    }
}
