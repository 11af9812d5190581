/*
 * Device manager contract that combines network discovery and account-linked loading, and adds
 * calls that attach details and connection info to devices.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

public interface IDeviceManager : INetworkDeviceManager, IMyLioDeviceManager
{
    void AddDeviceDetailsToDevice(IDevice device, DeviceDetails deviceDetails);
    Task AddDeviceDetailsToAllDevicesAsync();
    /// <summary>
    /// The caller supplies the phone's Wi-Fi SSID through an async delegate, and that delegate may
    /// return null.
    /// </summary>
    Task CreateConnectionInfoForDeviceAsync(Guid deviceId, Func<Task<string?>> funcGetPhoneWifiSsidAsync);
    void ResetConnectivityForAllDevices();
    Task ReloadDevicesLinkedToAccountAndAddNetworkInfoAsync();
}
