/*
 * Holds the home network's SSID, credentials and security type as read from the cache. A missing
 * user name or password arrives as an empty string, and a missing security type arrives as
 * Unknown.
 */
using MediatR;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredHomeWifiNetwork
{
    public class StoredHomeWifiNetworkEntry
    {
        public string SSID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public WifiSecurityEnum WifiSecurity { get; set; }

    }
}
