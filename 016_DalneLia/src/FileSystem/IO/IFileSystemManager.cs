/*
 * Declares drive free-space lookup, file length and a check that a file fits on a path's drive.
 */
namespace DalneLia.FileSystem.IO
{
    public interface IFileSystemManager
    {
        double GetDriveSize(string targetDir);
        long GetFileSize(string filePath);
        bool HasEnoughDriveSpace(double fileSizeInBytes, string targetPath);
    }
}
