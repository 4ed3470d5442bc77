/*
 * Converts long byte counts to gigabytes by widening to double and reusing DoubleExtensions.
 */
namespace DalneLia.CCSystem.Extensions
{
    public static class LongExtensions
    {
        /// <summary>
        /// 1 GB = 1024^3 bytes.
        /// </summary>
        public static double BytesToGigabytes(this long bytes)
        {
            return ((double)bytes).BytesToGigabytes();
        }
    }
}
