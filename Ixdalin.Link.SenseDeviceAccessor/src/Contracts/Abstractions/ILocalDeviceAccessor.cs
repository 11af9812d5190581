using Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;

/// <summary>
/// Talks directly to a device on the local network during set-up, before it belongs to a user's
/// account.
/// </summary>
public interface ILocalDeviceAccessor
{
    /// <summary>
    /// Login to a the Local devices with blank credentials (only when the device is in "setUp" Mode)
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<Result<string>> AuthorizeSenseDevice(CancellationToken cancellationToken);


    /// <summary>
    /// Change the default name of the device
    /// </summary>
    /// <param name="deviceName"></param>
    /// <returns></returns>
    Task<Result<string>> SetSenseDeviceName(string deviceName);

    /// <summary>
    /// Get a list of wifi networks available
    /// </summary>
    /// <returns>wifi networks</returns>
    Task<Result<List<WifiModel>>> GetSenseDeviceWiFiNetworks(CancellationToken cancellationToken);

    /// <summary>
    /// Connect the device to user's home wifi
    /// </summary>
    /// <param name="ssid">The name of the network</param>
    /// <param name="password">The wifi's password</param>
    /// <param name="username">If the wifi requires a username</param>
    /// <param name="wifiSecurity">None or WPA-WPA2 Personal</param>
    /// <returns>Result indicating success or failure of the operation</returns>
    Task<Result> LinkDeviceToHomeWifi(string ssid, string password, string username, WifiSecurityEnum wifiSecurity,
        CancellationToken cancellationToken);

    /// <summary>
    /// Get the necessary information to link a user to the given device. This method should only be used within the context of the app.
    /// UPDATE: This method is moved down from the sdk to the api so that it so that it can be used web/api(pocs) as well as the PWA
    /// </summary>
    /// <returns>The object is the device information that is required in order to link a user to a device</returns>
    Task<Result<LinkUserToDeviceDto>> GetDeviceInformationForLinkUserToDevice();
}
