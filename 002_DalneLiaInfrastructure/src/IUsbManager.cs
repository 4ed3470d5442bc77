/*
 * Contract for listing disk volumes as UsbData and for raising DeviceChanged with a freshly built
 * list.
 */
using System;
using System.Collections.Generic;

namespace DalneLia.Infrastructure
{
    /// <summary>
    /// Wmi Win32UsbDevice
    /// </summary>
    public interface IUsbManager
    {
        event Action<IList<UsbData>> DeviceChanged;

        IList<UsbData> GetDeviceList();
        IList<UsbData> GetSingleDeviceList();
    }
}
