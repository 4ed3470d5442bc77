/*
 * Kinds of app request: none, a standard MSI package or a non-standard one.
 */
namespace IxmeNix.Kernel
{
    public enum AppRequestType
    {
        None,
        StandardMsiPackage,
        NonStandardMsiPackage
    }
}
