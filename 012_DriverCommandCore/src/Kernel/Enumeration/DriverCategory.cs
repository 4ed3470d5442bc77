/*
 * Lists driver categories as Windows device groups, each with a fixed number for storage or
 * transfer.
 */
namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     同 Win10系统设备管理器罗列的驱动类别（参考以下链接）
    ///     https://social.msdn.microsoft.com/Forums/vstudio/en-US/f9618567-507f-4c15-9923-3c123e1f54c2/what-are-the-driver-category-available-on-windows-10?forum=wdk
    /// </summary>
    public enum DriverCategory
    {
        /// <summary>
        /// Audio is zero, so an unset category field reads as Audio.
        /// </summary>
        Audio = 0,

        /// <summary>
        /// EnumMember supplies the spaced text, such as "Biometric Authentication", for serializers
        /// that read it, for example DataContractSerializer, because an identifier cannot hold
        /// spaces.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "Biometric Authentication")] Biometric_Authentication = 1,
        Bluetooth = 2,
        Camera = 3,
        [System.Runtime.Serialization.EnumMember(Value = "Card Reader")] Card_Reader = 4,
        [System.Runtime.Serialization.EnumMember(Value = "Pointing Device")] Pointing_Device = 5,
        [System.Runtime.Serialization.EnumMember(Value = "Software and Utility")] Software_and_Utility = 6,
        USB = 7,
        Graphics = 8,
        Chipset = 9,
        Networking = 10,
        Firmware = 11,
        System = 12,
        Printer = 13,
        MediaVideo = 14,
        SecuritySmartCard = 15
    }
}
