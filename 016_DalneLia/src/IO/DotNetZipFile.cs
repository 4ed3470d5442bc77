/*
 * Extracts zip archives with System.IO.Compression, either whole into a directory or only the
 * entries under one inner folder. The inner-folder extraction goes into a fresh directory next to
 * the archive, named after the folder's last segment. GetPathInsideDirectory resolves each output
 * path and throws when it would fall outside that directory.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace DalneLia.IO
{
    public class DotNetZipFile : IZipFile
    {
        public void UnzipToDirectory(string zipFilePath, string targetDirectory)
        {
            // This overload does not overwrite and throws IOException if a file it would create
            // already exists.
            ZipFile.ExtractToDirectory(zipFilePath, targetDirectory);
        }

        public void UnzipInnerFileWithComparePathLastLevel(string zipFilePath, string comparePath)
        {
            // With zip C:\d\a.zip and comparePath root\inner, the output directory becomes
            // C:\d\inner.
            var comparePathLastLevelName = Path.GetFileName(comparePath);
            
            string zipDirectory = Path.GetDirectoryName(zipFilePath);
            zipDirectory = Path.Combine(zipDirectory, comparePathLastLevelName);

            if (Directory.Exists(zipDirectory))
            {
                // Any earlier extraction into that directory is removed first, so its contents
                // afterwards come only from this archive.
                Directory.Delete(zipDirectory, true);
            }
            Directory.CreateDirectory(zipDirectory);

            using (var archive = ZipFile.OpenRead(zipFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    // Get path in archive to file
                    if (entry.FullName.StartsWith(comparePath.Replace("\\", "/").TrimEnd('/') + "/"))
                    {
                        var directoryPath = Path.GetDirectoryName(entry.FullName).Replace(comparePath, "");
                        var zipEntryFileFullName = entry.FullName.Replace("/", "\\");
                        // For entry root/inner/sub/f.txt and comparePath root\inner, this leaves
                        // \sub\f.txt. The leading separator matters because GetPathInsideDirectory
                        // appends it directly to the base.
                        zipEntryFileFullName = zipEntryFileFullName.Replace(comparePath, "");

                        // If target path does not exists, create it
                        if (directoryPath != string.Empty)
                        {
                            var targetDirectoryPath = GetPathInsideDirectory(zipDirectory, directoryPath);
                            if (!Directory.Exists(targetDirectoryPath))
                            {
                                Directory.CreateDirectory(targetDirectoryPath);
                            }
                        }

                        // Create the file if the zip file has one.
                        if (!entry.FullName.EndsWith("/"))
                        {
                            // Existing files are overwritten.
                            entry.ExtractToFile(GetPathInsideDirectory(zipDirectory, zipEntryFileFullName), true);
                        }
                    }
                }
            }
        }

        private static string GetPathInsideDirectory(string baseDirectory, string relativePath)
        {
            var basePath = Path.GetFullPath(baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(baseDirectory + relativePath);
            // Appending a separator lets the base directory itself pass, while C:\d\innerX fails
            // against the base C:\d\inner\. The comparison ignores case.
            if (!(fullPath + Path.DirectorySeparatorChar).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Extracting Zip entry would have resulted in a file outside the specified destination directory.");
            }
            return fullPath;
        }
    }
}
