using System;
using System.Text.Json.Serialization;

#region

#endregion

namespace DriverCommand.Core.Kernel.Enumeration
{
    [Flags]
    public enum UpdateErrorCode
    {
        /// <summary>
        /// Values from 1 to 19 are sequential, not single bits, so combining them with | gives
        /// numbers that collide with other codes. For example, 1 | 2 is 3, which is
        /// DownloadedDataCorrupted.
        /// </summary>
        NoError = 0,
        UnableToConnectToTheInternet = 1, //0x1
        ConnectionTimeOut = 2, //0x2
        DownloadedDataCorrupted = 3, //0x3
        InsufficientHardDriveSpace = 4, //0x4
        UnableToUpdateDriver = 5, //0x5
        CannotFindFileSpecified = 6, //0x6
        RemoteCertificateInvalid = 7, //0x7
        RemoteCertificateInvalidBecauseTime = 8, //0x8
        UnableToUpdateWindowsKB = 9, //0x9
        Cancelled = 10, //0xA
        DuplicatedTask = 11, //0xB
        IOException = 12, //0xC
        Downloading = 13, //0xD
        Executing = 14, //0xE
        CheckSHA256 = 15, //0xF
        NotSameSHA256 = 16, //0x10
        Unzipping = 17, //0x11
        WclZipDecodeFailed = 18, //0x12
        Exception = 19, //0x13

        /// <summary>
        /// Codes from 0x100 up are kept apart from the download and install codes below 0x100.
        /// </summary>
        DeviceNotSupported = 256, //0x100
        CannotFindService = 257, //0x101
        DatabaseError = 258, //0x102
        NotSupportedWin10 = 259, //0x103
        InvalidFirmwareFormat = 260, //0x104

        /// <summary>
        /// 0xFFF is the catch-all code.
        /// </summary>
        UnknownError = 4095 //0xFFF
    }
}
