/*
 * Async calls that read a device's Wi-Fi configuration, its client and access point mode status,
 * its details and its warranty number.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IWifiConfigurationManager
{
    Task<Response<WifiConfiguration>> GetWifiConfigurationAsync();
    Task<Response<ClientModeStatus>> GetClientModeStatus();
    Task<Response<DeviceDetails>> GetDeviceDetailsAsync();
    Task<Response<ApModeStatus>> GetAPModeStatus();
    Task<Response<string>> GetWarrantyNumber();
}
