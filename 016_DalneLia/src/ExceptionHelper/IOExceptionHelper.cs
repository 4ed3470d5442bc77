using System;

namespace DalneLia.ExceptionHelper
{
    public static class IOExceptionHelper
    {
        private const int ERROR_HANDLE_DISK_FULL = 0x27;
        private const int ERROR_DISK_FULL = 0x70;

        /// <summary>
        /// True when the exception carries the Win32 "disk full" error as its HRESULT.
        /// </summary>
        public static bool IsHardDiskFull(Exception ex)
        {
            return ex.HResult == HResultFromWin32(ERROR_DISK_FULL) || ex.HResult == HResultFromWin32(ERROR_HANDLE_DISK_FULL);
        }

        private static int HResultFromWin32(int error)
        {
            return unchecked((int)0x80070000) | error;
        }
    }
}
