using NLog;
using System;
using System.IO;

namespace DriverCommand.Core.Models.Watcher
{
    /// <summary>
    /// File Watcher
    /// </summary>
    public class FileWatcher : IFileWatcher, IDisposable
    {
        private readonly System.IO.FileSystemWatcher _watcher;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// File watcher constructor
        /// </summary>
        /// <param name="path">Set watch file path (full path).</param>
        public FileWatcher(string path)
        {
            _watcher = new System.IO.FileSystemWatcher();
            Path = path;

            // Every filter flag is set, so even attribute, access or security changes raise
            // Changed.
            _watcher.NotifyFilter = NotifyFilters.FileName
                                    | NotifyFilters.DirectoryName
                                    | NotifyFilters.Attributes
                                    | NotifyFilters.Size
                                    | NotifyFilters.LastWrite
                                    | NotifyFilters.LastAccess
                                    | NotifyFilters.CreationTime
                                    | NotifyFilters.Security;

            // Set through the property after Path, so the whole tree under Path is watched by
            // default.
            IncludeSubdirectories = true;
            _watcher.Created += OnChanged;
            _watcher.Changed += OnChanged;
            _watcher.Deleted += OnChanged;
            _watcher.Renamed += OnRenamed;
        }

        /// <summary>
        /// The directory that will be watch.
        /// </summary>
        public string Path
        {
            get => _watcher.Path;
            set => _watcher.Path = value;
        }

        /// <summary>
        /// Filter which file that will be watch.
        /// </summary>
        public string Filter
        {
            get => _watcher.Filter;
            set => _watcher.Filter = value;
        }

        /// <summary>
        /// Include subdirectories.
        /// </summary>
        public bool IncludeSubdirectories
        {
            get => _watcher.IncludeSubdirectories;
            set => _watcher.IncludeSubdirectories = value;
        }

        /// <summary>
        /// Call this method to start watcher.
        /// </summary>
        public void Start()
        {
            _watcher.EnableRaisingEvents = true;
            _logger.Info("Start watcher.");
        }

        /// <summary>
        /// Can call this method to temporarily stop watcher (Disable watching flag).
        /// File changed event will not invoke, until call Start.
        /// </summary>
        public void Stop()
        {
            _watcher.EnableRaisingEvents = false;
            _logger.Info("Stop watcher.");
        }

        public void Dispose()
        {
            // Stops raising events before the watcher is released so no handler runs during
            // disposal.
            Stop();
            Dispose(true);
            GC.SuppressFinalize(this);
            _logger.Trace($"{nameof(FileWatcher)} has been disposed.");
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _watcher.Dispose();
            }
        }

        /// <summary>
        /// Event with every file changed .
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// Event when file renamed.
        /// </summary>
        public event EventHandler<FileRenamedEventArgs> FileRenamed;
        /// <summary>
        /// Created, Changed and Deleted all go to FileChanged; ChangeType tells them apart. Runs on
        /// a thread-pool thread, so subscribers must handle their own synchronisation.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            var arg = new FileChangedEventArgs
            {
                ChangeType = e.ChangeType,
                FullPath = e.FullPath
            };
            FileChanged?.Invoke(this, arg);
        }

        /// <summary>
        /// Renames are reported separately because they carry the old path as well.
        /// </summary>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
            var arg = new FileRenamedEventArgs
            {
                OldFullPath = e.OldFullPath,
                FullPath = e.FullPath,
            };
            FileRenamed?.Invoke(this, arg);
        }
    }
}
