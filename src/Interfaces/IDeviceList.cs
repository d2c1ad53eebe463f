/*
 * Device list contract: a current and a previous list, plus one selected device named by a string.
 */
using System;
using System.Collections.Generic;

namespace Interfaces
{
    public interface IDeviceList
    {
        List<DevicePoco> GetCurrentList();
        List<DevicePoco> GetPreviousList();
        void UseDevice(string device);
        string GetCurrentDevice();

        bool CanSetDevice { get; }

        bool ShouldDetect();
        void OnListChange();

        /// <summary>
        /// Both events pass plain EventArgs, so listeners must read CanSetDevice or
        /// GetCurrentDevice for the new value.
        /// </summary>
        event EventHandler<EventArgs> CanSetDeviceChanged;
        event EventHandler<EventArgs> DeviceChanged;
    }
}
