// Stands in for WUApiLib (the Windows Update Agent's COM interop, not served as a package): IUpdate and
// ICategory as 010 GetWindowsKBDetailCommand and DownloadWindowsKBCommand read them, and the Update entries
// the stand-in agent's catalogue holds.
using System.Collections.Generic;

namespace WUApiLib
{
    public enum DownloadPriority
    {
        dpLow = 1,
        dpNormal = 2,
        dpHigh = 3,
        dpExtraHigh = 4
    }

    public interface ICategory
    {
        string Name { get; }

        /// <summary>
        /// For example "UpdateClassification" or "Product".
        /// </summary>
        string Type { get; }
    }

    public interface IUpdate
    {
        string Title { get; }
        bool IsDownloaded { get; }
        bool EulaAccepted { get; }
        IList<ICategory> Categories { get; }
        IList<string> KBArticleIDs { get; }
        DownloadPriority DownloadPriority { get; }

        /// <summary>
        /// In bytes.
        /// </summary>
        decimal MaxDownloadSize { get; }
    }

    public class Category : ICategory
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// One update in the agent's catalogue; the downloader and installer change its state.
    /// </summary>
    public class Update : IUpdate
    {
        public string Title { get; set; }
        public bool IsInstalled { get; set; }
        public bool IsHidden { get; set; }
        public bool IsDownloaded { get; set; }
        public bool EulaAccepted { get; set; } = true;
        public IList<ICategory> Categories { get; set; } = new List<ICategory>();
        public IList<string> KBArticleIDs { get; set; } = new List<string>();
        public DownloadPriority DownloadPriority { get; set; } = DownloadPriority.dpNormal;
        public decimal MaxDownloadSize { get; set; }
    }
}
