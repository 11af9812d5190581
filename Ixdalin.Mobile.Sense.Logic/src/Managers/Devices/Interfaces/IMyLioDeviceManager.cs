using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

/// <summary>
/// Devices linked to the user account, loaded from the server.
/// </summary>
public interface IMyLioDeviceManager
{
    void ClearCache();
    /// <summary>
    /// ClearCache only drops stored data; ClearCacheAndReload also fetches the list again.
    /// </summary>
    Task ClearCacheAndReload();

    /// <summary>
    /// Gets the devices linked to the account
    /// </summary>
    /// <returns></returns>
    Task<Response<List<Device>>> LoadDevicesLinkedToAccountAsync();

    /// <summary>
    /// Gets the details for all devices linked to the account
    /// </summary>
    /// <returns></returns>
    Task<Response<List<DeviceDetails>>> GetDeviceDetailsOfDevicesLinkedToAccountAsync();
}
