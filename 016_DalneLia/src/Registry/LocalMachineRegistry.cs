/*
 * Points WindowsHiveRegistry's operations at the machine-wide hive; every key path resolves under
 * it.
 */
using Microsoft.Win32;

namespace DalneLia.Registry
{
    /// <summary>
    /// HKEY_LOCAL_MACHINE.
    /// </summary>
    public class LocalMachineRegistry : WindowsHiveRegistry
    {
        protected override RegistryKey Hive => Microsoft.Win32.Registry.LocalMachine;
    }
}
