using System;

namespace DriverCommand.Core.Models.Watcher
{
    /// <summary>
    /// File renamed event object.
    /// </summary>
    public class FileRenamedEventArgs : EventArgs
    {
        /// <summary>
        /// Old file full path with name.
        /// </summary>
        public string OldFullPath { get; set; }

        /// <summary>
        /// New file full path with name.
        /// </summary>
        public string FullPath { get; set; }
    }
}
