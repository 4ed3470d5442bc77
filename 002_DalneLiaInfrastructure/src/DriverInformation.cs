/*
 * Holds a driver's name and version strings plus an optional publish name; equality and ordering
 * look only at name and version.
 */
namespace DalneLia.Infrastructure {
    public class DriverInformation {
        public DriverInformation(string driverName, string version, string publishName = null) {
            DriverName = driverName;
            Version = version;
            PublishName = publishName;
        }

        public string DriverName { get; private set; }
        public string Version { get; private set; }
        public string PublishName { get; private set; }

        public override bool Equals(object obj) {
            var driverInformation = obj as DriverInformation;
            // PublishName is ignored here, so List.Contains treats entries that differ only in
            // publish name as duplicates.
            return driverInformation != null && DriverName == driverInformation.DriverName && Version == driverInformation.Version;
        }

        /// <summary>
        /// Orders by name first, then by System.Version, which compares numerically: "10.0" sorts
        /// after "9.9". A version string that System.Version cannot parse throws.
        /// </summary>
        public int CompareTo(DriverInformation other) {
            var result = DriverName.CompareTo(other.DriverName);
            if (result == 0) {
                var ver = new System.Version(Version);
                return ver.CompareTo(new System.Version(other.Version));
            }
            return result;
        }
    }
}
