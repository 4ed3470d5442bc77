/*
 * Selects Windows KB updates for installation according to IT settings. ReadITSettings must run
 * first; until it does, _shouldUpdate is false and GetWindowsKBDetailResponse returns an empty
 * list. Filtered responses then pass to GetUpdateTask, which wraps and sorts them. The status
 * members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update;
using NLog;

namespace DriverCommand.Core.Models.UpdateComponents.WindowsKB.ServerCommunication
{
    public class WindowsKBChecker : IUpdateKBCheckable
    {
        private readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IWindowsUpdate _windowsUpdater;
        private IList<KBCategory> _targetCategories;
        private IList<KBDownloadPriority> _targetPriority;
        private bool _shouldUpdate;
        public WindowsKBChecker(IWindowsUpdate windowsUpdater)
        {
            _windowsUpdater = windowsUpdater;
        }

        public bool HasUnfinishedTask { get => throw new NotSupportedException(); }
        public bool HasFailedTask { get => throw new NotSupportedException(); }

        /// <summary>
        /// Keeps only responses whose category and severity both appear in the configured lists.
        /// </summary>
        public IList<KBDetailResponse> GetWindowsKBDetailResponse()
        {
            var responses = new List<KBDetailResponse>();
            if (_shouldUpdate)
            {
                responses = _windowsUpdater.GetWindowsKBDetail();

                responses = responses.Where(x =>
                _targetCategories.Contains(x.Category)
                && _targetPriority.Contains(x.Severity)
                ).ToList();
            }
            return responses;
        }

        /// <summary>
        /// Order follows UpdatableWindowsKB's own comparison through List.Sort.
        /// </summary>
        public IList<UpdatableWindowsKB> GetUpdateTask(IList<KBDetailResponse> responses)
        {
            var targets = new List<UpdatableWindowsKB>();
            foreach (var response in responses)
            {
                targets.Add(new UpdatableWindowsKB(response));
            }
            targets.Sort();
            return targets;
        }

        /// <summary>
        /// Null settings are logged and rejected with ArgumentException, leaving earlier settings
        /// in place.
        /// </summary>
        public void ReadITSettings(ITSetting settings)
        {
            if (settings is null)
            {
                _logger.Warn("IT Settings is null.");
                throw new ArgumentException("IT Settings is null.");
            }
            _targetCategories = settings.WindowsKBCategory;
            _targetPriority = settings.WindowsKBSeverity;
            _shouldUpdate = settings.ShouldUpdateWindowsKB;
        }

        public ConnectionStatus GetServerStatus()
        {
            throw new NotSupportedException();
        }
    }
}
