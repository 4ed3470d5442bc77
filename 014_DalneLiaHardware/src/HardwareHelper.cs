/*
 * Enumerates the devices present on the machine through SetupAPI and the Configuration Manager and
 * reports on them in two ways. GetDeviceProblemCodes maps device descriptions to the nonzero
 * problem codes their devnodes report. GetDevices builds Device and Driver models from hardware
 * IDs, compatible IDs and driver properties. Both open one device information set covering present
 * devices of all classes and walk it by increasing member index until enumeration fails. Property
 * keys are set up once, in the static constructor and in readonly fields, and the read helpers
 * share a single unmanaged buffer supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using DalneLia.Hardware.Models;
using NLog;

namespace DalneLia.Hardware
{
    public static class HardwareHelper
    {
        #region Windows API 常量
        const uint DIF_PROPERTYCHANGE = 0x12;
        const uint DICS_ENABLE = 0x01;
        const uint DICS_DISABLE = 0x02;
        const uint DICS_FLAG_GLOBAL = 0x01;
        const uint ERROR_INVALID_DATA = 0x00D;
        const uint ERROR_INSUFFICIENT_BUFFER = 0x07A;
        const uint ERROR_NO_MORE_ITEMS = 0x103;
        const uint ERROR_ELEMENT_NOT_FOUND = 0x490;
        const int MAX_DEVICE_ID_LEN = 200;

        /// <summary>
        /// Configuration Manager calls return this value on success; CheckError also compares Win32
        /// last-error values against it, since both use zero for success.
        /// </summary>
        const int CR_SUCCESS = (0x00000000);
        /// <summary>
        /// Character capacity handed to CM_Get_Device_ID; the 520-byte description buffer in
        /// GetDeviceProblemCodes is the same count of UTF-16 characters.
        /// </summary>
        const int MAX_PATH = 260;

        /// <summary>
        /// Registry property codes for SetupDiGetDeviceRegistryPropertyW: the hardware ID list is
        /// read in GetDevices, the description in GetDeviceProblemCodes.
        /// </summary>
        private const UInt32 SPDRP_HARDWAREID = 0x00000001;
        private const UInt32 SPDRP_DEVICEDESC = 0x00000000;
        #endregion

        #region PInvoke声明
       
        /// <summary>
        /// Called with an empty class GUID, a null enumerator and the present plus all-classes
        /// flags, so the set covers present devices of every class; failure returns the invalid
        /// handle value, checked as -1.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevsW(
            [In] ref Guid ClassGuid,
            [MarshalAs(UnmanagedType.LPWStr)] string Enumerator,
            IntPtr parent,
            uint flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr handle);

        /// <summary>
        /// Returns false once memberIndex passes the last device, which is what ends both
        /// enumeration loops.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(
            IntPtr deviceInfoSet,
            uint memberIndex,
            out SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiSetClassInstallParams(
            IntPtr deviceInfoSet,
            [In] ref SP_DEVINFO_DATA deviceInfoData,
            [In] ref SP_PROPCHANGE_PARAMS classInstallParams,
            uint ClassInstallParamsSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiChangeState(IntPtr deviceInfoSet, [In] ref SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDevicePropertyW(
            IntPtr deviceInfoSet, 
            [In] ref SP_DEVINFO_DATA DeviceInfoData,
            [In] ref DEVPROPKEY propertyKey,
            out UInt32 propertyType,
            IntPtr propertyBuffer,
            UInt32 propertyBufferSize,
            out UInt32 requiredSize,
            uint flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryPropertyW(
            IntPtr DeviceInfoSet, 
            [In] ref SP_DEVINFO_DATA DeviceInfoData, 
            UInt32 Property, 
            out UInt32 PropertyRegDataType,
            IntPtr PropertyBuffer, 
            UInt32 PropertyBufferSize, 
            [In, Out] ref UInt32 RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(
            IntPtr DeviceInfoSet,
            [In] ref SP_DEVINFO_DATA DeviceInfoData,
            StringBuilder DeviceInstanceId,
            UInt32 DeviceInstanceIdSize,
            [In, Out] ref UInt32 RequiredSize);
        

        /// <summary>
        /// GetDeviceProblemCodes uses only its return code, as a gate before reading the
        /// description.
        /// </summary>
        [DllImport("cfgmgr32.dll", SetLastError = true)]
        public static extern int CM_Get_Device_ID(UInt32 dnDevInst, System.Text.StringBuilder Buffer,
            int BufferLen, int ulFlags);

        /// <summary>
        /// Reports devnode status plus a problem number, where zero means the device has no
        /// problem.
        /// </summary>
        [DllImport("cfgMgr32.dll", SetLastError = true)]
        public static extern int CM_Get_DevNode_Status(out uint pulStatus, out int pulProblemNumber, uint dnDevInst,
            uint ulFlags);
        #endregion

        #region 结构体定义

        // 结构体：SP_DEVINFO_DATA
        private struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid classGuid;
            /// <summary>
            /// The Configuration Manager devnode handle that links a SetupAPI entry to
            /// CM_Get_Device_ID and CM_Get_DevNode_Status.
            /// </summary>
            public uint devInst;
            public IntPtr reserved;
        }

        private struct SP_CLASSINSTALL_HEADER
        {
            public uint cbSize;
            public uint InstallFunction;
        }

        //结构体：SP_PROPCHANGE_PARAMS
        private struct SP_PROPCHANGE_PARAMS
        {
            public SP_CLASSINSTALL_HEADER ClassInstallHeader;
            public uint StateChange;
            public uint Scope;
            public uint HwProfile;
        }

        //结构体：DEVPROPKEY
        private struct DEVPROPKEY
        {
            public Guid fmtid;
            public UInt32 pid;
        }
        /// <summary>
        /// Filled in by the static constructor; both keys use the same format GUID and differ only
        /// in pid, 2 for the description and 3 for hardware IDs.
        /// </summary>
        private static HardwareHelper.DEVPROPKEY DEVPKEY_Device_DeviceDesc;
        private static HardwareHelper.DEVPROPKEY DEVPKEY_Device_HardwareIds;
        // The driver properties share their own format GUID: 3 is the version, 5 the INF name.
        private static readonly HardwareHelper.DEVPROPKEY DEVPKEY_Device_DriverVersion = new HardwareHelper.DEVPROPKEY { fmtid = new Guid("a8b865dd-2e3d-4094-ad97-e593a70c75d6"), pid = 3U };
        private static readonly HardwareHelper.DEVPROPKEY DEVPKEY_Device_DriverInfPath = new HardwareHelper.DEVPROPKEY { fmtid = new Guid("a8b865dd-2e3d-4094-ad97-e593a70c75d6"), pid = 5U };

        #endregion

        private static readonly ILogger _logger;

        static HardwareHelper()
        {
            // Runs before any member is first used, so the keys are ready when GetDevices reads
            // DEVPKEY_Device_DeviceDesc.
            _logger = LogManager.GetCurrentClassLogger();
            DEVPKEY_Device_DeviceDesc = new HardwareHelper.DEVPROPKEY();
            DEVPKEY_Device_DeviceDesc.fmtid = new Guid(2757502286U, 57116, 20221, 128, (byte) 32, (byte) 103, (byte) 209, (byte) 70, (byte) 168, (byte) 80, (byte) 224);
            DEVPKEY_Device_DeviceDesc.pid = 2U;
            DEVPKEY_Device_HardwareIds = new HardwareHelper.DEVPROPKEY();
            DEVPKEY_Device_HardwareIds.fmtid = new Guid(2757502286U, 57116, 20221, 128, (byte) 32, (byte) 103, (byte) 209, (byte) 70, (byte) 168, (byte) 80, (byte) 224);
            DEVPKEY_Device_HardwareIds.pid = 3U;
        }
        /// <summary>
        /// A device is counted only when CM_Get_Device_ID, the description read and
        /// CM_Get_DevNode_Status all succeed and the problem code is nonzero. When two devices
        /// share a description, the first one enumerated wins: two devices both described as X with
        /// codes 28 and 10 give {X: 28}.
        /// </summary>
        public static Dictionary<string, int> GetDeviceProblemCodes()
        {
            _logger.Info("GetDeviceProblemCodes start");
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            // Placeholders; CM_Get_DevNode_Status overwrites both through its out parameters
            // before either is read.
            uint pulStatus = uint.MaxValue;
            int pulProblemNumber = 2147483646;
            Guid guid = Guid.Empty;
            IntPtr ptr = SetupDiGetClassDevsW(ref guid, null, IntPtr.Zero, (uint)(DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_ALLCLASSES));
            _logger.Trace( "Get DevInfo finish");
            // -1 is the invalid handle value; nothing was opened, so there is no set to destroy.
            if (ptr.ToInt64() == -1L)
            {
                _logger.Trace("Get class device error.");
                return dictionary;
            }
            SP_DEVINFO_DATA lpMemberInfo = new SP_DEVINFO_DATA();
            lpMemberInfo.cbSize = (uint) Marshal.SizeOf<SP_DEVINFO_DATA>(lpMemberInfo);
            StringBuilder stringBuilder = new StringBuilder(MAX_PATH);
            StringBuilder capacityBuffer = new StringBuilder(4096);
            int capacity = capacityBuffer.Capacity;
            uint propertyRegDataType;
            // Passed by ref on every description read so the API can report the byte size it
            // needed; the value is not used afterwards.
            uint RequiredSize = 0;
            try
            {
                for (uint memberIndex = 0U; ; ++memberIndex)
                {
                    // Reset on every pass because SetupDiEnumDeviceInfo writes the whole structure
                    // through its out parameter.
                    lpMemberInfo.cbSize = (uint) Marshal.SizeOf(typeof (SP_DEVINFO_DATA));
                    if (!SetupDiEnumDeviceInfo(ptr, memberIndex, out lpMemberInfo))
                    {
                        break;
                    }
                    if (CM_Get_Device_ID(lpMemberInfo.devInst, stringBuilder, MAX_PATH, 0) == CR_SUCCESS)
                    {
                        // 520 bytes hold 260 UTF-16 characters; a description longer than that
                        // makes the read fail, and the device is skipped.
                        IntPtr ptr1 = Marshal.AllocHGlobal(520);
                        if (SetupDiGetDeviceRegistryPropertyW(ptr, ref lpMemberInfo, SPDRP_DEVICEDESC, out propertyRegDataType, ptr1, 520U, ref RequiredSize))
                        {
                            // The registry value is NUL-terminated, so the conversion stops at the
                            // end of the description.
                            string stringUni = Marshal.PtrToStringUni(ptr1);
                            if (CM_Get_DevNode_Status(out pulStatus, out pulProblemNumber, lpMemberInfo.devInst, 0U) == CR_SUCCESS
                                && pulProblemNumber != 0)
                            {
                                _logger.Trace("Get device problem code was failed, DeviceNameString: " + stringUni + ". Device Problem Code: " + pulProblemNumber.ToString());
                                // Duplicate descriptions would make Add throw, which the catch
                                // below would turn into an early end of enumeration.
                                if (!dictionary.ContainsKey(stringUni))
                                {
                                    dictionary.Add(stringUni, pulProblemNumber);
                                }
                            }else
                            {
                                _logger.Trace("Get device problem code was succeeded: ", pulProblemNumber);
                            }
                        }

                        // Freed after each device's reads, whether or not the description read
                        // succeeded.
                        Marshal.FreeHGlobal(ptr1);
                    }
                }
            }
            catch
            {
                // Any exception ends enumeration early; devices collected up to that point are
                // still returned.
                _logger.Trace("Out of Exception!!! Be Careful");
            }

            // Reached after the loop ends or after the catch, releasing the set opened above.
            SetupDiDestroyDeviceInfoList(ptr);
            return dictionary;
        }

        /// <summary>
        /// Every present device with its hardware IDs, compatible IDs and driver (device
        /// description, driver version, INF name in the driver store). A property the device lacks
        /// reads as empty. The result is empty when the device list cannot be opened.
        /// </summary>
        public static List<Device> GetDevices()
        {
            _logger.Info("GetDevices start");
            var devices = new List<Device>();
            Guid guid = Guid.Empty;
            IntPtr info = SetupDiGetClassDevsW(ref guid, null, IntPtr.Zero, (uint)(DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_ALLCLASSES));
            if (info.ToInt64() == -1L)
            {
                _logger.Trace("Get class device error.");
                return devices;
            }
            // Holds 4096 UTF-16 characters and is reused for every property of every device; each
            // read overwrites it, so every value is copied into a managed string before the next
            // call.
            const uint bufferSize = 8192;
            IntPtr buffer = Marshal.AllocHGlobal((int)bufferSize);
            SP_DEVINFO_DATA devdata = new SP_DEVINFO_DATA();
            try
            {
                for (uint memberIndex = 0U; ; ++memberIndex)
                {
                    devdata.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                    if (!SetupDiEnumDeviceInfo(info, memberIndex, out devdata))
                    {
                        break;
                    }
                    // The three reads run in argument order against the same buffer; a property
                    // that fails to read becomes an empty string rather than stopping the loop.
                    var driver = new Driver(ReadDeviceProperty(info, ref devdata, DEVPKEY_Device_DeviceDesc, buffer, bufferSize),
                        ReadDeviceProperty(info, ref devdata, DEVPKEY_Device_DriverVersion, buffer, bufferSize),
                        ReadDeviceProperty(info, ref devdata, DEVPKEY_Device_DriverInfPath, buffer, bufferSize));
                    devices.Add(new Device(ReadMultiString(info, ref devdata, SPDRP_HARDWAREID, buffer, bufferSize),
                        ReadMultiString(info, ref devdata, (uint)SetupDiGetDeviceRegistryProperty.SPDRP_COMPATIBLEIDS, buffer, bufferSize),
                        driver));
                }
            }
            finally
            {
                // Frees the buffer and the device set even when a read or a model constructor
                // throws.
                Marshal.FreeHGlobal(buffer);
                SetupDiDestroyDeviceInfoList(info);
            }
            _logger.Trace($"GetDevices found {devices.Count} device(s).");
            return devices;
        }

        /// <summary>
        /// Reads the buffer as a NUL-terminated UTF-16 string; any failure, including a value
        /// larger than bufferSize, yields an empty string.
        /// </summary>
        private static string ReadDeviceProperty(IntPtr info, ref SP_DEVINFO_DATA devdata, DEVPROPKEY key, IntPtr buffer, uint bufferSize)
        {
            return SetupDiGetDevicePropertyW(info, ref devdata, ref key, out _, buffer, bufferSize, out _, 0)
                ? Marshal.PtrToStringUni(buffer) : "";
        }

        /// <summary>
        /// A REG_MULTI_SZ property: strings separated and ended by NUL characters.
        /// </summary>
        private static List<string> ReadMultiString(IntPtr info, ref SP_DEVINFO_DATA devdata, uint property, IntPtr buffer, uint bufferSize)
        {
            // On success this holds the number of bytes written, which bounds the string
            // conversion below.
            uint requiredSize = 0;
            if (!SetupDiGetDeviceRegistryPropertyW(info, ref devdata, property, out _, buffer, bufferSize, ref requiredSize))
            {
                return new List<string>();
            }
            // Byte count halved gives UTF-16 characters. For example, "A\0B\0\0" is 10 bytes, so 5
            // characters are read, and the split yields [A, B] with the empty trailing entries
            // dropped.
            return new List<string>(Marshal.PtrToStringUni(buffer, (int)requiredSize / 2).Split('\0', StringSplitOptions.RemoveEmptyEntries));
        }

        #region 查询配置
        /// <summary>
        /// 检查操作结果
        /// </summary>
        /// <param name="message">出错信息</param>
        static void CheckError(string message, int lasterror = -1)
        {
            // A lasterror of -1 means the thread's last Win32 error is used, so this must run
            // right after a SetLastError P/Invoke, before any other call can overwrite it. Zero
            // passes; any other code throws ApplicationException carrying the code and the
            // message.
            int error = lasterror == -1 ? Marshal.GetLastWin32Error() : lasterror;
            if (error != CR_SUCCESS)
            {
                throw new ApplicationException(string.Format("Error disabling hardware device (Code {0}): {1}", error, message));
            }

        }

        static void GetLocalDevices(IntPtr info, ref SP_DEVINFO_DATA devdata, UInt32 propId, out uint proptype, ref uint outsize, IntPtr buffer, UInt32 buflen, out byte[] lbuffer)
        {
            // outsize is passed by ref and receives the size the API reports; it then sets both
            // the array length and the copy length below.
            SetupDiGetDeviceRegistryPropertyW(info, ref devdata, propId, out proptype, buffer, buflen, ref outsize);

            lbuffer = new byte[outsize];
            Marshal.Copy(buffer, lbuffer, 0, (int)outsize);
        }
        #endregion
    }
}
