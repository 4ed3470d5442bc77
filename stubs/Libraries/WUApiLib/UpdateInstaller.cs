// Stands in for WUApiLib (the Windows Update Agent's COM interop, not served as a package): the installer and
// automatic-update service switch that 010 InstallWindowsKBCommand uses.
using System;
using System.Collections.Generic;

namespace WUApiLib
{
    public interface IUpdateInstallationResult
    {
        /// <summary>
        /// 0 when the update was installed.
        /// </summary>
        int HResult { get; }
    }

    public interface IInstallationResult
    {
        IUpdateInstallationResult GetUpdateResult(int updateIndex);
    }

    public class UpdateInstaller
    {
        /// <summary>
        /// The generic failure code (E_FAIL), given to an update that was not downloaded.
        /// </summary>
        private const int Failed = unchecked((int)0x80004005);

        public UpdateCollection Updates { get; set; } = new();

        /// <summary>
        /// Installs the downloaded updates; results are in the order of Updates. Needs the automatic update
        /// service to be enabled.
        /// </summary>
        public IInstallationResult Install()
        {
            if (!WindowsUpdateAgent.ServiceEnabled)
            {
                throw new InvalidOperationException("The automatic update service is not enabled.");
            }
            var results = new List<IUpdateInstallationResult>();
            foreach (Update update in Updates)
            {
                if (update.IsDownloaded)
                {
                    update.IsInstalled = true;
                }
                results.Add(new UpdateInstallationResult(update.IsDownloaded ? 0 : Failed));
            }
            return new InstallationResult(results);
        }
    }

    internal class UpdateInstallationResult : IUpdateInstallationResult
    {
        public UpdateInstallationResult(int hResult)
        {
            HResult = hResult;
        }

        public int HResult { get; }
    }

    internal class InstallationResult : IInstallationResult
    {
        private readonly List<IUpdateInstallationResult> _results;

        public InstallationResult(List<IUpdateInstallationResult> results)
        {
            _results = results;
        }

        public IUpdateInstallationResult GetUpdateResult(int updateIndex) => _results[updateIndex];
    }

    public interface IAutomaticUpdates
    {
        bool ServiceEnabled { get; }

        void EnableService();
    }

    public class AutomaticUpdates : IAutomaticUpdates
    {
        public bool ServiceEnabled => WindowsUpdateAgent.ServiceEnabled;

        public void EnableService() => WindowsUpdateAgent.ServiceEnabled = true;
    }
}
