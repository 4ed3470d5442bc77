/*
 * Derives the file locations and argument string needed to hand a self-update over to a batch
 * script beside the running executable. The constructor reads the current process's executable
 * path and the update task's name, product code and downloaded archive path, and expects the
 * installer to be an .msi named after the task, inside a folder named after the archive. The
 * product code, task name and installer name are static, so constructing another instance replaces
 * them for every existing instance, and GetBatFileArgument reads the static product code.
 */
using System.IO;
using System.Diagnostics;
using DriverCommand.Models;
namespace DriverCommand.Core.Kernel.Parameter
{
    public class SelfUpdateFileInfo
    {
        private static string _installerFileName;

        private static string _updaterName;

        private readonly string _executableRootPath;

        private readonly string _executableFileName;

        private readonly string _zipFileFullPath;

        private readonly string _processName;

        private readonly string _installerFullPath;

        private readonly string _selfUpdateBatFilePath;

        private static string _productCode;

        private static readonly string _selfUpdateBatFileName = "SelfUpdater.bat";

        public SelfUpdateFileInfo(IUpdatable task)
        {
            var fullExecutablePath = Process.GetCurrentProcess().MainModule.FileName;
            _executableRootPath = Directory.GetParent(fullExecutablePath).FullName;
            _executableFileName = Path.GetFileName(fullExecutablePath);
            _processName = _executableFileName;
            _productCode = task.ProductCode;

            _updaterName = task.Name;
            // Spaces are stripped, so a task named "Driver Command" expects DriverCommand.msi.
            _installerFileName = _updaterName.Replace(" ", "") + ".msi";

            _zipFileFullPath = task.DownloadFullFilePath;
            var zipFileName = Path.GetFileNameWithoutExtension(_zipFileFullPath);
            // Example: an archive at D:\dl\pkg.zip gives the folder D:\dl\pkg and the installer
            // D:\dl\pkg\DriverCommand.msi.
            var unzippedFolderPath = Path.Combine(Path.GetDirectoryName(_zipFileFullPath), zipFileName);
            _installerFullPath = Path.Combine(unzippedFolderPath, _installerFileName);

            _selfUpdateBatFilePath = Path.Combine(_executableRootPath, _selfUpdateBatFileName);
        }

        public string GetSelfUpdateBatFilePath()
        {
            return _selfUpdateBatFilePath;
        }

        public string GetBatFileArgument()
        {
            // Six space-separated arguments: process name, product code, quoted installer path,
            // quoted executable folder, executable file name and a literal True; the first and
            // fifth are the same value, and only the two paths are quoted, so the unquoted values
            // must not contain spaces.
            return _processName + " "
                                + _productCode + " "
                                + "\"" + _installerFullPath + "\" "
                                + "\"" + _executableRootPath + "\" "
                                + _executableFileName + " "
                                + "True";
        }

        public string GetInstallerZipFileFullPath()
        {
            return _zipFileFullPath;
        }
    }
}
