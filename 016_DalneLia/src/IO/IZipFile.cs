/*
 * Declares whole-archive extraction and extraction of one inner folder's entries.
 */
namespace DalneLia.IO
{
    public interface IZipFile
    {
        void UnzipToDirectory(string zipFilePath, string targetDirectory);
        void UnzipInnerFileWithComparePathLastLevel(string zipFilePath, string comparePath);
    }
}
