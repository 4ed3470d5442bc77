/*
 * Converts double byte counts to binary kilobytes, megabytes and gigabytes by dividing once per
 * unit step.
 */
namespace DalneLia.CCSystem.Extensions
{
    /// <summary>
    /// Byte counts in binary units: 1 KB = 1024 bytes.
    /// </summary>
    public static class DoubleExtensions
    {
        public static double BytesToKilobytes(this double bytes)
        {
            return bytes / 1024;
        }

        public static double BytesToMegabytes(this double bytes)
        {
            // For example, 3145728 bytes gives 3072, then 3 megabytes.
            return bytes / 1024 / 1024;
        }

        public static double BytesToGigabytes(this double bytes)
        {
            return bytes / 1024 / 1024 / 1024;
        }
    }
}
