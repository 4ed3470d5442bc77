/*
 * Pairs a driver found on the machine with the matching server DriverDetailResponse. It copies the
 * remote name, version, category, registry key, install mechanism, INF list and Id, and keeps the
 * local name and version alongside. Hw_id and Inf are stored as JSON text by the machine-wide
 * context, while Version and the response object are not stored. Items sort by category name, then
 * by display name.
 */
using DalneLia.Hardware.Models;
using DriverCommand.Core.Kernel.Enumeration;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace DriverCommand.Core.Models
{
    public class SupportedDriver : IComparable<SupportedDriver>
    {
        /// <summary>
        /// The key is the server driver Id copied from the response, so the table holds one row per
        /// remote driver.
        /// </summary>
        [Key]
        public int Id { get; private set; }
        public string RemoteDriverName { get; set; }
        [NotMapped]
        public DriverDetailResponse RemoteResponse { get; private set; }
        public SupportedDriver()
        {

        }

        /// <summary>
        /// Copies the same values as the two-name constructor but starts Hw_id as an empty list
        /// instead of null.
        /// </summary>
        public SupportedDriver(string localName, string localVersion, DriverDetailResponse response, bool isBIOS)
        {
            Version = localVersion;
            MatchRemoteVersion = response.Version;
            RemoteDriverName = response.Name_eng;
            LocalDriverName = localName;
            Category = response.Category;
            Reg_key = response.Reg_key;
            RemoteResponse = response;
            Mechanism = response.Mechanism;
            Inf = response.Inf;
            Id = response.Id;
            Hw_id = new List<string>();
        }

        /// <summary>
        /// Leaves Hw_id null.
        /// </summary>
        public SupportedDriver(string localName, string localVersion, DriverDetailResponse response)
        {
            Version = localVersion;
            MatchRemoteVersion = response.Version;
            RemoteDriverName = response.Name_eng;
            LocalDriverName = localName;
            Category = response.Category;
            Reg_key = response.Reg_key;
            RemoteResponse = response;
            Mechanism = response.Mechanism;
            Inf = response.Inf;
            Id = response.Id;
        }

        /// <summary>
        /// Takes the local name, version and hardware IDs from the detected device. The ID list is
        /// copied with ToList, so later changes to the device's list do not reach this object.
        /// </summary>
        public SupportedDriver(Device device, DriverDetailResponse response)
        {
            Version = device.Driver.Version;
            MatchRemoteVersion = response.Version;
            RemoteDriverName = response.Name_eng;
            LocalDriverName = device.Driver.Name;
            Category = response.Category;
            Hw_id = device.HardwareIDs.ToList();
            Reg_key = response.Reg_key;
            RemoteResponse = response;
            Mechanism = response.Mechanism;
            Inf = response.Inf;
            Id = response.Id;
        }

        public MechanismCategory Mechanism { get; set; }
        public string LocalDriverName { get; set; }
        public List<string> Hw_id { get; set; }
        public DriverCategory Category { get; set; }
        /// <summary>
        /// Each underscore in the enum name becomes a space.
        /// </summary>
        public string DisplayCategory => Category.ToString().Replace("_", " ");
        public string Reg_key { get; set; }
        public List<string> Inf { get; set; }
        [NotMapped]
        public string DisplayName => string.IsNullOrEmpty(RemoteDriverName) ? LocalDriverName : RemoteDriverName;
        [NotMapped]
        public string Version { get; set; }
        public string MatchRemoteVersion { get; set; }

        /// <summary>
        /// Category name first, then display name, both with culture-sensitive string.CompareTo.
        /// </summary>
        public int CompareTo(SupportedDriver other)
        {
            int result = Category.ToString().CompareTo(other.Category.ToString());
            return result != 0 ? result : DisplayName.CompareTo(other.DisplayName);
        }

        public override string ToString()
        {
            return RemoteDriverName + " - " + Version;
        }
    }
}
