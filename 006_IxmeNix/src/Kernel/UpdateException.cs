using System;

namespace IxmeNix.Kernel
{
    /// <summary>
    /// A failed update step; ResultCode is the result the task consumer reports for it.
    /// </summary>
    public class UpdateException : Exception
    {
        public UpdateException(string message, Exception innerException, UpdateResult resultCode) : base(message, innerException)
        {
            ResultCode = resultCode;
        }

        public UpdateResult ResultCode { get; }
    }
}
