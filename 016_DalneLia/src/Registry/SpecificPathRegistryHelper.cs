namespace DalneLia.Registry
{
    public static class SpecificPathRegistryHelper
    {
        private const string RunOnceKeyPath = "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";

        /// <summary>
        /// Windows runs each RunOnce value once at the next sign-in and then deletes it. The value
        /// is named after the executable's file name without extension; exePath may come quoted.
        /// </summary>
        public static void RunApplicationOnceAfterRebooting(IRegistry registry, string exePath, string args)
        {
            var valueName = System.IO.Path.GetFileNameWithoutExtension(exePath.Trim('"'));
            var command = string.IsNullOrEmpty(args) ? exePath : exePath + " " + args;

            registry.SetValue(RunOnceKeyPath, valueName, command);
        }
    }
}
