using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

/// <summary>
/// Builds the working device and its managers from a raw device record.
/// </summary>
public interface IDeviceFactory
{
    /// <summary>
    /// Creates a Device based off a Ixdalin device
    /// </summary>
    /// <param name="device"></param>
    /// <param name="connectivity"></param>
    /// <returns></returns>
    IDevice CreateDeviceFor(Device device, DeviceConnectivityEnum connectivity, DeviceOriginEnum origin);
}
