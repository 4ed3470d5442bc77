/*
 * Plain JSON shapes for BIOS release data: a RootBIOSDetail names a release, the models it applies
 * to, its severity, version and release date, and holds a list of BiosFile entries. Newtonsoft
 * maps each snake_case key to its property through JsonProperty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DriverCommand.DAL
{
    public class BIOSDetails
    {
        public BIOSDetails()
        {

        }
        /// <summary>
        /// One file entry of a release, with its name, hash, download link and size.
        /// </summary>
        public class BiosFile
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("bios_type")]
            public int BiosType { get; set; }

            [JsonProperty("filename")]
            public string Filename { get; set; }

            [JsonProperty("file_hash")]
            public string FileHash { get; set; }

            [JsonProperty("link")]
            public string Link { get; set; }

            [JsonProperty("size")]
            public int Size { get; set; }

            [JsonProperty("bios")]
            public string Bios { get; set; }
        }

        public class RootBIOSDetail
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("models")]
            public List<string> Models { get; set; }

            [JsonProperty("bios_files")]
            public List<BiosFile> BiosFiles { get; set; }

            /// <summary>
            /// Newtonsoft reads this enum from either its numeric value or its member name.
            /// </summary>
            [JsonProperty("severity")]
            public DriverCommand.Core.Kernel.Enumeration.DriverSeverity Severity { get; set; }

            [JsonProperty("version")]
            public string Version { get; set; }

            [JsonProperty("release_date")]
            public DateTime ReleaseDate { get; set; }
        }
    }
}
