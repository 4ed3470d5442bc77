// Stands in for the LoadImage call of the PInvoke.User32 package (not served): the same
// user32.dll function, with the two enums the tray icon passes.
using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    public static class User32
    {
        public enum ImageType
        {
            IMAGE_ICON = 1
        }

        [Flags]
        public enum LoadImageFlags
        {
            LR_LOADFROMFILE = 0x10
        }

        /// <summary>
        /// name is the file or resource name; it is passed on as a null-terminated string.
        /// Returns the image handle, or zero on failure.
        /// </summary>
        public static IntPtr LoadImage(IntPtr hInst, char[] name, ImageType type, int cx, int cy, LoadImageFlags fuLoad)
        {
            return LoadImageW(hInst, new string(name), type, cx, cy, fuLoad);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadImageW(IntPtr hInst, string name, ImageType type, int cx, int cy, LoadImageFlags fuLoad);
    }
}
