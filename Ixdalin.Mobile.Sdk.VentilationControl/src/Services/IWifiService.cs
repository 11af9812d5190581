/*
 * Internal Wi-Fi contract whose scan calls each take a cancellation token and a limit in seconds,
 * while the connect, status, access point and reset calls take neither.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IWifiService
    {
        Task<GlobalResult> ScanNetworkUntilSuccessOrTimeOutAsync(CancellationToken cancellationToken, int seconds);

        Task<WifiStateResponse> GetScanStateUntilSuccessOrTimeoutAsync(CancellationToken cancellationToken, int seconds);

        /// <summary>
        /// Returns ScanResult items, while the scan result GET in IWifiApi yields
        /// ScanResultResponse items.
        /// </summary>
        Task<List<ScanResult>> GetScannedNetworkListUntilSuccessOrTimeoutAsync(CancellationToken cancellationToken, int seconds);
        /// <summary>
        /// When omitted, security defaults to "open" and username to an empty string.
        /// </summary>
        Task<HttpResponseMessage> ConnectToNetworkAsync(string ssid, string password, string security = "open", string username = "");

        Task<ClientModeStatusResponse> GetClientModeStatusInformationAsync();

        Task<ClientModePingResponse> GetClientModePingInformationAsync();
        Task StartApModeAsync();
        Task StopApModeAsync();
        Task<ApModeStatusResponse> GetApModeInformationAsync();
        Task ResetSettingsAsync();
    }
}
