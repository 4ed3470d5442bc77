/*
 * Exception that carries an UpdateErrorCode so handlers can branch on it. The message is left at
 * the base default.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System;

namespace DriverCommand.Core.Models.CustomException
{
    public class UpdateFailException : Exception
    {
        public UpdateFailException(UpdateErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public UpdateErrorCode ErrorCode { get; private set; }
    }
}
