/*
 * Checks the text the formatter gives for durations and byte counts, including the "--" it returns
 * for a NaN duration or an infinite size.
 */
using DriverCommand.Core.Models.Utilities;
using Xunit;

namespace DriverCommand.Tests
{
    public class ReadableStringFormatterTests
    {
        [Theory]
        [InlineData(3725, "1h 02m 05s")]
        [InlineData(125, "2m 05s")]
        [InlineData(42.7, "42s")]
        [InlineData(double.NaN, "--")]
        public void FormatReadableTimeString(double seconds, string expected)
        {
            Assert.Equal(expected, ReadableStringFormatter.FormatReadableTimeString(seconds));
        }

        /// <summary>
        /// Sizes are divided by powers of 1024: 5.5 × 1048576 bytes prints as 5.50 MB, and 0.95 of
        /// 1073741824 bytes already prints in GB rather than MB.
        /// </summary>
        [Theory]
        [InlineData(1073741824.0 * 0.95, "0.95 GB")]
        [InlineData(5.5 * 1048576, "5.50 MB")]
        [InlineData(2048, "2.00 KB")]
        [InlineData(900, "900 bytes")]
        [InlineData(double.PositiveInfinity, "--")]
        public void FormatReadableFileSizeString(double bytes, string expected)
        {
            Assert.Equal(expected, ReadableStringFormatter.FormatReadableFileSizeString(bytes));
        }
    }
}
