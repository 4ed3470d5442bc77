/*
 * Rebuilds the system information snapshot from an optional list of driver detail responses and
 * then announces the change. When a list is given and the offline-installed file exists, only
 * System-category drivers are passed on. The snapshot is fetched on the caller's thread; only the
 * change notification goes through the dispatcher service.
 */
using DalneLia.UI.Interface;
using CommunityToolkit.Mvvm.ComponentModel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DriverCommand.Core.ViewModels
{
    public class SystemInfoViewModel : ObservableObject
    {
        private ISystemInfo _systemInfo;
        private IDispatcherService _dispatcherController;

        public SystemInfoViewModel(ISystemInfo systemInfo, IDispatcherService dispatcherController)
        {
            _systemInfo = systemInfo;
            _dispatcherController = dispatcherController;
        }

        public SystemInformation Information { get; private set; }
        public DateTime LastUpdateTime { get; private set; }

        /// <summary>
        /// A null list skips the filter and reaches GetSystemInformation as null. Without the
        /// offline file, the whole list is passed unfiltered.
        /// </summary>
        public void RefreshInformation(IList<DriverDetailResponse> driverResponses = null)
        {
            if (driverResponses != null && File.Exists(AppParameter.OfflineInstalledPath))
            {
                driverResponses = driverResponses.Where((driver) =>
                {
                    return driver.Category == DriverCategory.System;
                }).ToList();
            }

            Information = _systemInfo.GetSystemInformation(driverResponses);
            // Information has a private setter that raises nothing itself, so this dispatched
            // notification is the only signal bindings receive.
            _dispatcherController.Dispatch(() =>
            {
                OnPropertyChanged("Information");
            });
        }
    }
}
