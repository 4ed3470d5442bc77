/*
 * Holds a driver's name, version and INF file path as values set once by the constructor and
 * read-only afterwards.
 */
namespace DalneLia.Hardware
{
    /// <summary>
    /// 设备驱动程序，包含版本、名称，及必要的INF位置
    /// </summary>
    public class Driver
    {
        /// <summary>
        /// infpath defaults to an empty string, so a Driver built without it has InfPath "" rather
        /// than null.
        /// </summary>
        public Driver(string name, string version, string infpath = "")
        {
            Name = name;
            Version = version;
            InfPath = infpath;
        }

        /// <summary>
        /// 驱动程序名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 驱动程序当前版本
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// 驱动程序对应的INF文件路径
        /// </summary>
        public string InfPath { get; private set; }
}
}
