using DalneLia.Security.Cryptography;
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models.Encryptor
{
    /// <summary>
    /// 可指定 ITSetting 加密型態的加密器
    /// </summary>
    public interface IPovidableITSettingTypeForEncryptor : IEncryptor
    {
        /// <summary>
        /// 可支援的加密的型態
        /// </summary>
        ITSettingType Type { get; }
    }
}
