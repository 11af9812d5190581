using Ixdalin.Mobile.Core.Ui.Managers;
using Prism.Ioc;

namespace Ixdalin.Mobile.Sense.Helpers;

/// <summary>
/// Each call resolves the Wi-Fi settings manager from the Prism container, so the container must be
/// initialised before these helpers run.
/// </summary>
public static class WifiConnectionHelper
{
    /// <summary>
    /// Check if phone is connected to the correct device using warrantynumber
    /// </summary>
    /// <param name="warrantyNumber">warrantynumber of device to check</param>
    /// <returns>true if current wifi SSID contains the warrantynumber</returns>
    public static async Task<bool> IsPhoneConnectedToDeviceAsync(string warrantyNumber)
    {
        // Every SSID contains an empty string, so without this guard an empty warranty number
        // would match any network.
        if (string.IsNullOrEmpty(warrantyNumber))
        {
            return false;
        }

        IDeviceWifiSettingsManager deviceWifiSettingsManager =
            (IDeviceWifiSettingsManager)ContainerLocator.Container.Resolve(typeof(IDeviceWifiSettingsManager));
        
        var currentSsid = await deviceWifiSettingsManager.GetCurrentWifiSSID();

        // This is a case-sensitive substring match, so any SSID that contains the warranty number
        // counts as the device network.
        return currentSsid.Contains(warrantyNumber);
    }
    
    /// <summary>
    /// Check if phone is connected to a network with a specific name
    /// </summary>
    /// <param name="wifiName"> name of the wifi to check</param>
    /// <returns>true if current wifi SSID equals the given wifiName</returns>
    public static async Task<bool> IsPhoneConnectedToWifiAsync(string wifiName)
    {
        IDeviceWifiSettingsManager deviceWifiSettingsManager =
            (IDeviceWifiSettingsManager)ContainerLocator.Container.Resolve(typeof(IDeviceWifiSettingsManager));
       
        var currentSsid = await deviceWifiSettingsManager.GetCurrentWifiSSID();

        // Unlike the device check, this compares the whole name and ignores case.
        return string.Equals(currentSsid, wifiName, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Gets the wifi name of the phone to which it is connected to.
    /// </summary>
    /// <returns>current wifi ssid</returns>
    public static async Task<string> GetPhoneWifiSsidAsync()
    {
        IDeviceWifiSettingsManager deviceWifiSettingsManager =
            (IDeviceWifiSettingsManager)ContainerLocator.Container.Resolve(typeof(IDeviceWifiSettingsManager));
       
        return await deviceWifiSettingsManager.GetCurrentWifiSSID();
    }
}
