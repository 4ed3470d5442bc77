// Stands in for the Windows Update Agent (the Windows service behind the WUApiLib COM types): the machine's
// state that the stand-in types read and change. Runs here start with the updates listed in
// WUApiLib.catalogue.json beside the program (stubs/Libraries/WUApiLib/catalogue.json); tests may add more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WUApiLib
{
    public static class WindowsUpdateAgent
    {
        /// <summary>
        /// Every update the agent knows, installed or not.
        /// </summary>
        public static List<Update> Catalogue { get; } = Load(Path.Combine(AppContext.BaseDirectory, "WUApiLib.catalogue.json"));

        /// <summary>
        /// Whether the automatic update service is on; installing needs it.
        /// </summary>
        public static bool ServiceEnabled { get; set; } = true;

        /// <summary>
        /// How long a download takes for each quarter of an update, so its progress can be followed.
        /// </summary>
        public static TimeSpan DownloadStepDelay { get; set; } = TimeSpan.FromSeconds(1);

        private static List<Update> Load(string path)
        {
            if (!File.Exists(path))
            {
                return new List<Update>();
            }
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            return JsonSerializer.Deserialize<List<CatalogueEntry>>(File.ReadAllText(path), options)
                .Select(entry => new Update
                {
                    Title = entry.Title,
                    IsInstalled = entry.IsInstalled,
                    IsHidden = entry.IsHidden,
                    Categories = entry.Categories.Cast<ICategory>().ToList(),
                    KBArticleIDs = entry.KBArticleIDs,
                    DownloadPriority = entry.DownloadPriority,
                    MaxDownloadSize = entry.MaxDownloadSize
                })
                .ToList();
        }

        private class CatalogueEntry
        {
            public string Title { get; set; }
            public bool IsInstalled { get; set; }
            public bool IsHidden { get; set; }
            public List<Category> Categories { get; set; } = new();
            public List<string> KBArticleIDs { get; set; } = new();
            public DownloadPriority DownloadPriority { get; set; } = DownloadPriority.dpNormal;
            public decimal MaxDownloadSize { get; set; }
        }
    }
}
