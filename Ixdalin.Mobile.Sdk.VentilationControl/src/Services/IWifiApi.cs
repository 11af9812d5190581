/*
 * Refit client contract for the Wi-Fi client and access point endpoints under /v1/wifi. A scan is
 * a PUT on scan_network followed by GETs on scanstate and scanresult. The access point start and
 * stop PUTs carry no body, and reset is a DELETE.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IWifiApi
    {
        [Put("/v1/wifi/client/scan_network")]
        Task<GlobalResult> ScanNetworkAsync();

        [Get("/v1/wifi/client/scanstate")]
        Task<WifiStateResponse> GetScanStateAsync();

        [Get("/v1/wifi/client/scanresult")]
        Task<List<ScanResultResponse>> GetScannedNetworkListAsync();

        /// <summary>
        /// Returns the raw HttpResponseMessage and sends the extra header only on this request.
        /// </summary>
        [Put("/v1/wifi/client/connect")]
        [Headers("HttpClientHandler.Logging: false")]
        Task<HttpResponseMessage> ConnectToNetworkAsync([Body] WifiConnect wifiConnect);

        [Get("/v1/wifi/client/status")]
        Task<ClientModeStatusResponse> GetClientModeStatusInformationAsync();

        [Get("/v1/wifi/client/ping_result")]
        Task<ClientModePingResponse> GetClientModePingInformationAsync();


        //Ap
        [Put("/v1/wifi/ap/start")]
        Task StartApModeAsync();

        [Put("/v1/wifi/ap/stop")]
        Task StopApModeAsync();

        [Get("/v1/wifi/ap/status")]
        Task<ApModeStatusResponse> GetApModeInformationAsync();

        [Delete("/v1/wifi/reset")]
        Task ResetSettingsAsync();
    }
}
