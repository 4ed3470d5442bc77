/*
 * Converts float byte counts to binary megabytes in float arithmetic.
 */
namespace DalneLia.CCSystem.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// 1 MB = 1024^2 bytes.
        /// </summary>
        public static float BytesToMegabytes(this float bytes)
        {
            return bytes / 1024 / 1024;
        }
    }
}
