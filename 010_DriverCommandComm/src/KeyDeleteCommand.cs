using IxmeNix.Interface;
using NLog;
using System.IO;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Deletes a machine-store key file that the app can no longer open (MachineKeyHelper's unique
    /// key container name); the app then removes and re-creates its key container.
    /// </summary>
    class KeyDeleteCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _uniqueKeyContainerName;

        public KeyDeleteCommand(string uniqueKeyContainerName)
        {
            _uniqueKeyContainerName = uniqueKeyContainerName;
        }

        public string Execute()
        {
            // A name is a file name in the machine key folder, never a path.
            if (string.IsNullOrEmpty(_uniqueKeyContainerName) || _uniqueKeyContainerName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                _logger.Warn("No valid machine key to delete.");
                return "";
            }
            var keyFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                "Microsoft", "Crypto", "RSA", "MachineKeys", _uniqueKeyContainerName);
            if (File.Exists(keyFile))
            {
                File.Delete(keyFile);
                _logger.Info("Machine key deleted.");
            }
            return "";
        }
    }
}
