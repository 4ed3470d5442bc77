/*
 * Points WindowsHiveRegistry's operations at the current user's hive; every key path resolves
 * under it.
 */
using Microsoft.Win32;

namespace DalneLia.Registry
{
    /// <summary>
    /// HKEY_CURRENT_USER.
    /// </summary>
    public class CurrentUserRegistry : WindowsHiveRegistry
    {
        protected override RegistryKey Hive => Microsoft.Win32.Registry.CurrentUser;
    }
}
