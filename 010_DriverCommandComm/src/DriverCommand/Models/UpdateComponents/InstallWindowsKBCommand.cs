/*
 * Installs the previously downloaded Windows update whose title matches the constructor argument.
 * It reads the DownloadedCollection filled by DownloadWindowsKBCommand, makes sure the Automatic
 * Updates service is enabled, and filters by exact title. It then runs a synchronous install
 * through the shared WUA session and logs each update's result. Execute returns an empty string
 * whether or not anything was installed.
 */
using NLog;
using System;
using System.Runtime.InteropServices;
using IxmeNix.Interface;
using DriverCommand.Comm;

namespace DriverCommand.Models.UpdateComponents
{
    public class InstallWindowsKBCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly string _windowsKBTitle;

        public InstallWindowsKBCommand(string windowsKBTitle)
        {
            _windowsKBTitle = windowsKBTitle;
        }

        public string Execute()
        {
            _logger.Trace($"Install Collection count: {WindowsKBGlobalParameter.DownloadedCollection.Count}");
            // If nothing was downloaded, both the service check and the install are skipped.
            if (WindowsKBGlobalParameter.DownloadedCollection.Count > 0)
            {
                EnableUpdateServices();
                // Only exact title matches are installed, even when DownloadedCollection holds
                // other updates.
                var InstallCollection = FilterWindowsKB(WindowsKBGlobalParameter.DownloadedCollection, _windowsKBTitle);
                InstallUpdates(InstallCollection);
            }

            return "";
        }

        private void EnableUpdateServices()
        {

            WUApiLib.IAutomaticUpdates auService = new WUApiLib.AutomaticUpdates();
            // EnableService is called only when the service reports it is disabled. The debug line
            // after it is written in both cases.
            if (!auService.ServiceEnabled)
            {
                _logger.Info("Try to enable service now...");
                auService.EnableService();
            }
            _logger.Debug("Service is already enabled.");
        }

        private void InstallUpdates(WUApiLib.UpdateCollection DownloadedUpdates)
        {
            _logger.Info("Installing...");
            var uInstaller = (WUApiLib.UpdateInstaller)
                WindowsKBGlobalParameter.Session.CreateUpdateInstaller();
            uInstaller.Updates = DownloadedUpdates;
            // An empty collection here means the title matched none of the downloaded updates.
            if (DownloadedUpdates.Count > 0)
            {
                // Install blocks until WUA finishes. Result index i corresponds to
                // DownloadedUpdates[i], and an HResult of 0 is logged as installed.
                var installationRes = uInstaller.Install();
                for (var i = 0; i < DownloadedUpdates.Count; i++)
                {
                    if (installationRes.GetUpdateResult(i).HResult == 0)
                    {
                        _logger.Info("Installed : " + DownloadedUpdates[i].Title);
                    }
                    else
                    {
                        _logger.Info("Failed : " + DownloadedUpdates[i].Title);
                    }
                }
            }
            else
            {
                _logger.Info("Nothing to install. The computer is up to date");
            }
        }

        private static WUApiLib.UpdateCollection FilterWindowsKB(WUApiLib.UpdateCollection searchUpdateCollection, string windowsKB)
        {

            _logger.Trace("Install WindowsKB in filterWindowsKB");
            // Uses the same exact-title filter as the download command, applied to the downloaded
            // set instead of the search set.
            var tempCollects = new WUApiLib.UpdateCollection();
            foreach (WUApiLib.IUpdate update in searchUpdateCollection)
            {
                if (windowsKB == update.Title)
                {
                    _logger.Trace("Install Matched title: " + update.Title);
                    tempCollects.Add(update);
                }
            }
            return tempCollects;
        }
    }
}
