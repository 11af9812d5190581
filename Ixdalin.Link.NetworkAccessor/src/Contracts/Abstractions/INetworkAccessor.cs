using Ixdalin.Link.NetworkAccessor.Contracts.Models;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.NetworkAccessor.Contracts.Abstractions
{
    /// <summary>
    /// Every member reports failure through Result instead of throwing, so callers must check the
    /// outcome before using the value.
    /// </summary>
    public interface INetworkAccessor
    {
        /// <summary>
        /// Returns the current network connected to
        /// </summary>
        Result<NetworkInfo> GetCurrentNetworkName();

        /// <summary>
        /// Get a list of the available WiFi networks
        /// </summary>
        Task<Result<List<string>>> GetAvailableNetworks();

        /// <summary>
        /// Get all available Sense wifi networks
        /// </summary>
        Task<Result<List<SenseNetworkDto>>> GetSenseNetworks();

        /// <summary>
        /// Devices whose serials appear in excludeSerials are left out of the returned list.
        /// </summary>
        Task<Result<List<DeviceDto>>> GetSenseDevicesOnNetwork(List<string> excludeSerials);
        
        Task<Result> ConnectToSenseDevice(string ssid, CancellationToken cancellationToken);

        /// <summary>
        /// The wifiSecurity value states which security the home network uses.
        /// </summary>
        Task<Result> ConnectToWiFiNetwork(string ssid, string username, string password, WifiSecurityEnum wifiSecurity, CancellationToken cancellationToken);

        Task<Result> CheckForNetworkPrerequisites();
    }
}
