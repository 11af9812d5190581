/*
 * Lists the Wi-Fi networks a device sees and links the device to a home network.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IWifiLinkingManager
{
    Task<Response<List<WifiModel>>> GetDeviceWifiListAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Username and password default to null, so callers can pass just the SSID and the security
    /// type.
    /// </summary>
    Task<Response<WifiConfiguration>> LinkDeviceToHomeWifiAsync(string wifiSsid, WifiSecurityEnum security,
        string? username = null,
        string? password = null);
}
