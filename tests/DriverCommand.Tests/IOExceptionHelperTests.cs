/*
 * Checks that IOExceptionHelper.IsHardDiskFull is true for an IOException carrying either
 * disk-full HRESULT and false for a sharing violation.
 */
using System.IO;
using DalneLia.ExceptionHelper;
using Xunit;

namespace DriverCommand.Tests
{
    public class IOExceptionHelperTests
    {
        [Theory]
        [InlineData(unchecked((int)0x80070070), true)]  // ERROR_DISK_FULL
        [InlineData(unchecked((int)0x80070027), true)]  // ERROR_HANDLE_DISK_FULL
        [InlineData(unchecked((int)0x80070020), false)] // ERROR_SHARING_VIOLATION
        public void IsHardDiskFull_OnlyForTheDiskFullErrors(int hResult, bool expected)
        {
            // The HRESULT reaches the helper through the IOException constructor's second
            // argument.
            Assert.Equal(expected, IOExceptionHelper.IsHardDiskFull(new IOException("write failed", hResult)));
        }
    }
}
