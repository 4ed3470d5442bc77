using System;

namespace DriverCommand.Core.Models.Watcher
{
    /// <summary>
    /// File changed event object, include any change of file.
    /// </summary>
    public class FileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// File full path with name.
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Change type
        /// </summary>
        public System.IO.WatcherChangeTypes ChangeType { get; set; }
    }
}
