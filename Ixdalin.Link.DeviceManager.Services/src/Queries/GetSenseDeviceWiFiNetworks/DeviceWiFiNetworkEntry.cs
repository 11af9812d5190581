/*
 * Holds one Wi-Fi network that a sense device reports: its name, its security type, and a Blazor
 * ElementReference named Row.
 */
using Microsoft.AspNetCore.Components;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetSenseDeviceWiFiNetworks;

public class DeviceWiFiNetworkEntry
{
    public string Name { get; set; }
    public WifiSecurityEnum WifiSecurity { get; set; }
    public ElementReference Row { get; set; }
}
