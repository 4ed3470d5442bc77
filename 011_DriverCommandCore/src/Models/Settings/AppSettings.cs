/*
 * Holds the app settings: the download root, the IT settings file path and a keep-driver-files
 * flag. It also carries the parsed IT setting, which is excluded from JSON. Assigning a default IT
 * setting clears ITSettingsPath, so the stored path stays empty while defaults are in use.
 */
using DalneLia.CCSystem.Path;
using DriverCommand.Core.Kernel.Parameter;
using Newtonsoft.Json;
using System;
using System.IO;

namespace DriverCommand.Core.Models.Settings
{
    public class AppSettings
    {
        /// <summary>
        /// The default download folder is Public Downloads\&lt;brand name&gt;\&lt;assembly
        /// name&gt;, computed once per process.
        /// </summary>
        private static readonly string DefaultDownloadPath = Path.Combine(
            PathHelper.GetPath(KnownFolder.PublicDownloads),
            AppParameter.BrandName,
            AppParameter.AssemblyName);
        public string DownloadRootPath { get; set; } = DefaultDownloadPath;
        
        public string ITSettingsPath { get; set; }
        public bool KeepDriverFileOrNot { get; set; }

        private ITSetting _behaviorSetting;

        [JsonIgnore]
        public ITSetting UpdateBehaviorSettings
        {
            get => _behaviorSetting;
            set
            {
                _behaviorSetting = value;

                // A null value is stored as given and leaves the path unchanged; only a default
                // setting clears it.
                if (_behaviorSetting != null && _behaviorSetting.IsDefault)
                {
                    ITSettingsPath = string.Empty;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var that = (AppSettings)obj;
            // Equality covers the download root, the IT path and the IT settings compared by their
            // string forms using ordinal comparison; KeepDriverFileOrNot takes no part.
            return DownloadRootPath == that.DownloadRootPath
                   && ITSettingsPath == that.ITSettingsPath
                   && UpdateBehaviorSettings.ToString().Equals(that.UpdateBehaviorSettings.ToString(),
                       StringComparison.Ordinal);
        }

        public override string ToString()
        {
            // The JSON form leaves out UpdateBehaviorSettings because of its JsonIgnore attribute.
            return JsonConvert.SerializeObject(this);
        }
    }
}
