/*
 * Delegates extraction of a self-update package to the supplied unzipper, raises ProgressChanged
 * with 100 once it returns, and passes back the installer path.
 */
using System;

using NLog;
using DalneLia.CCSystem.Validator;
using IxmeNix.Interface;


namespace IxmeNix.Implementation
{
    public class SelfUpdateUnzipperProcess : IFileProcess
    {
        public event Action<int> ProgressChanged;   
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The unzipper is required despite its null default; the validator rejects a null. The
        /// inner unzipper's progress is not forwarded, and only the final 100 is raised.
        /// </summary>
        public string ProcessFile(string zipFilePath, IFileProcess unzipper = null)
        {
            ArgumentValidator.NotNullOrEmpty(zipFilePath, nameof(zipFilePath));
            ArgumentValidator.NotNull(unzipper, nameof(unzipper), "Must pass a unzipper.");

            var installerPath = unzipper.ProcessFile(zipFilePath);
            _logger.Info("Get the installer of self-updating: " + installerPath);

            ProgressChanged?.Invoke(100);

            return installerPath;
        }
    }
}
