using System;
using System.IO;
using DalneLia.CCSystem.Validator;
using DalneLia.IO;
using IxmeNix.Interface;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Unpacks a downloaded package into a folder beside it named after the package, e.g.
    /// "a\b_1.0.zip" into "a\b_1.0", and returns that folder. An earlier unpacking there is removed
    /// first.
    /// </summary>
    public class UnzipperProcess : IFileProcess
    {
        private readonly IZipFile _zipFile = new DotNetZipFile();

        public event Action<int> ProgressChanged;

        public string ProcessFile(string sourceFilePath, IFileProcess preprocess = null)
        {
            ArgumentValidator.NotNullOrEmpty(sourceFilePath, nameof(sourceFilePath));

            var targetDirectory = Path.Combine(Path.GetDirectoryName(sourceFilePath), Path.GetFileNameWithoutExtension(sourceFilePath));
            if (Directory.Exists(targetDirectory))
            {
                Directory.Delete(targetDirectory, true);
            }

            _zipFile.UnzipToDirectory(sourceFilePath, targetDirectory);
            ProgressChanged?.Invoke(100);

            return targetDirectory;
        }
    }
}
