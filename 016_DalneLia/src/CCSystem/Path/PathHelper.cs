using System;

namespace DalneLia.CCSystem.Path
{
    public static class PathHelper
    {
        /// <summary>
        /// PublicDownloads is the Downloads folder all users share: %PUBLIC%\Downloads on Windows,
        /// Downloads in the user profile elsewhere.
        /// </summary>
        public static string GetPath(KnownFolder folder)
        {
            switch (folder)
            {
                case KnownFolder.PublicDownloads:
                    var publicFolder = System.Environment.GetEnvironmentVariable("PUBLIC");
                    var root = OperatingSystem.IsWindows() && !string.IsNullOrEmpty(publicFolder)
                        ? publicFolder
                        : System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                    return System.IO.Path.Combine(root, "Downloads");
                default:
                    throw new ArgumentOutOfRangeException(nameof(folder), folder, null);
            }
        }
    }
}
