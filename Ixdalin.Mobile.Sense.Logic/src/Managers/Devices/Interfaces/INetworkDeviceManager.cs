/*
 * Contract for finding devices on the local network, either all of them or only one DeviceType,
 * with cancellation, plus reading cached results by type.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

public interface INetworkDeviceManager
{
    Task<Response<List<Device>>> FindDevicesOnNetworkByTypeAsync(CancellationToken cancellationToken, DeviceType type);

    Task<Response<List<Device>>> FindDevicesOnNetworkAsync(CancellationToken cancellationToken);

    List<Device> GetCachedDevicesOnNetworkByType(DeviceType type);

    /// <summary>
    /// Takes no input and returns nothing.
    /// </summary>
    void CreateWorkingDevicesFromNetworkDevices();
}
