namespace DalneLia.Registry
{
    /// <summary>
    /// Reads the Windows NT CurrentVersion key of the given (local machine) registry.
    /// </summary>
    public class WinNTRegistry : IWinNTRegistry
    {
        private const string CurrentVersionKeyPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
        private const string CurrentBuildNumberName = "CurrentBuildNumber";
        private const int FirstWindows11Build = 22000;

        private readonly IRegistry _registry;

        public WinNTRegistry(IRegistry registry)
        {
            _registry = registry;
        }

        /// <summary>
        /// Windows 11 keeps the major version 10 of Windows 10; only its build number, from 22000
        /// on, tells them apart. An unreadable build number counts as Windows 10.
        /// </summary>
        public bool IsWindows11()
        {
            var build = _registry.GetValue(CurrentVersionKeyPath, CurrentBuildNumberName);
            return int.TryParse(build, out var number) && number >= FirstWindows11Build;
        }
    }
}
