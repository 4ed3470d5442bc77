/*
 * Names folders that PathHelper.GetPath resolves to a file system path.
 */
namespace DalneLia.CCSystem.Path
{
    public enum KnownFolder
    {
        PublicDownloads
    }
}
