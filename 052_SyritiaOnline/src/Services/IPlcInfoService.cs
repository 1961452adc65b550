/*
 * Adds to device information the PLC's DeviceState and its change event, plus flags for master,
 * hot start, source code and boot project.
 */
using System;

namespace Syritia.Online.Services
{
    public interface IPlcInfoService : IDeviceInfoService
    {
        DeviceState DeviceState { get; }

        event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        bool HasMaster { get; }

        bool IsClientMaster { get; }

        bool IsHotStartPossible { get; }

        bool HasSourceCode { get; }

        bool HasBootProject { get; }
    }
}
