/*
 * Names the registry property codes for SetupDiGetDeviceRegistryPropertyW. The members take
 * implicit values counting up from zero, so each member's position is its code.
 */
namespace DalneLia.Hardware
{
    public enum SetupDiGetDeviceRegistryProperty
    {
        /// <summary>
        /// SPDRP_DEVICEDESC is 0 and SPDRP_COMPATIBLEIDS is 2; GetDevices casts the latter to uint
        /// to read compatible IDs. Inserting or reordering members would shift every later code.
        /// </summary>
        SPDRP_DEVICEDESC,
        SPDRP_HARDWAREID,
        SPDRP_COMPATIBLEIDS,
        SPDRP_UNUSED0,
        SPDRP_SERVICE,
        SPDRP_UNUSED1,
        SPDRP_UNUSED2,
        SPDRP_CLASS,
        SPDRP_CLASSGUID,
        SPDRP_DRIVER,
        SPDRP_CONFIGFLAGS,
        SPDRP_MFG,
        SPDRP_FRIENDLYNAME,
        SPDRP_LOCATION_INFORMATION,
        SPDRP_PHYSICAL_DEVICE_OBJECT_NAME,
        SPDRP_CAPABILITIES,
        SPDRP_UI_NUMBER,
        SPDRP_UPPERFILTERS,
        SPDRP_LOWERFILTERS,
        SPDRP_BUSTYPEGUID,
        SPDRP_LEGACYBUSTYPE,
        SPDRP_BUSNUMBER,
        SPDRP_ENUMERATOR_NAME,
        SPDRP_SECURITY,
        SPDRP_SECURITY_SDS,
        SPDRP_DEVTYPE,
        SPDRP_EXCLUSIVE,
        SPDRP_CHARACTERISTICS,
        SPDRP_ADDRESS,
        SPDRP_UI_NUMBER_DESC_FORMAT,
        SPDRP_DEVICE_POWER_DATA,
        SPDRP_REMOVAL_POLICY,
        SPDRP_REMOVAL_POLICY_HW_DEFAULT,
        SPDRP_REMOVAL_POLICY_OVERRIDE,
        SPDRP_INSTALL_STATE,
        SPDRP_LOCATION_PATHS,
        SPDRP_BASE_CONTAINERID

    }
}
