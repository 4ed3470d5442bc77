using System;

namespace DalneLia.CCSystem.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member's number in hexadecimal, zero-padded to digits, e.g. 0x00000005 for 5 with 8.
        /// </summary>
        public static string EnumToHexString(this Enum value, int digits)
        {
            return "0x" + Convert.ToInt64(value).ToString("X" + digits);
        }
    }
}
