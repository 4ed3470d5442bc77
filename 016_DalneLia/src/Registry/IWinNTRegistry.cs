/*
 * Detects Windows 11; WinNTRegistry reads the registry build number for it.
 */
namespace DalneLia.Registry
{
    public interface IWinNTRegistry
    {
        bool IsWindows11();
    }
}
