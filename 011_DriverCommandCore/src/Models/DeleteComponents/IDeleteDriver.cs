using System.IO.Abstractions;
using DalneLia;
using DalneLia.Infrastructure;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel;
using DriverCommand.Core.Models.Utilities;
using Microsoft.Win32.TaskScheduler;
using NLog;

namespace DriverCommand.Core.Models.DeleteComponents
{
    /// <summary>刪除驅動之抽象類別</summary>
    public interface IDeleteDriver
    {
        /// <summary> 發佈名稱 </summary>
        string PublishName { get; }

        /// <summary> 移除驅動 </summary>
        void DeleteDriver();
    }
}
