/*
 * Names the operating systems treated as supported.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Kernel.Parameter
{
    public class OsParameter
    {
        /// <summary>
        /// The getter hands out this same list instance, so a caller that edits it changes the list
        /// for every later reader.
        /// </summary>
        private static readonly List<string> supportedOS = new()
        {
             "Windows 10",
             "Windows 11",
        };

        public static List<string> SupportedOS => supportedOS;
    }
}
