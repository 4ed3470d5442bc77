/*
 * Defines the two groups of update error codes that status queries and cleanup rely on: codes that
 * call for redoing an update, and codes treated as unsolvable.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public static class UpdateErrorCodeHelper
    {
        /// <summary>
        /// Each call builds a new list, so a caller may change it without affecting later calls.
        /// </summary>
        public static List<UpdateErrorCode> GetErrorCodesWhichNeedReDoUpdate()
        {
            return new List<UpdateErrorCode>()
            {
                UpdateErrorCode.Downloading,
                UpdateErrorCode.Executing,
                UpdateErrorCode.CheckSHA256,
            };
        }

        public static List<UpdateErrorCode> GetErrorCodesWhichCannotSolve()
        {
            return new List<UpdateErrorCode>()
            {
                UpdateErrorCode.NotSameSHA256,
                UpdateErrorCode.Unzipping,
                UpdateErrorCode.WclZipDecodeFailed,
                UpdateErrorCode.Exception
            };
        }
    }
}
