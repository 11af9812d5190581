/*
 * Drives a device's Wi-Fi setup over one REST client: joining a network, reading client-mode
 * status and ping results, starting, stopping and reading access-point mode, resetting Wi-Fi
 * settings and scanning. Three polling methods each call one endpoint at a fixed pause until their
 * own success test passes, or until the caller's token or an internal timer ends the wait. On
 * timeout they return the last response instead of throwing. Scanned networks are mapped to
 * ScanResult with an AutoMapper profile built in the constructor, and Refit ApiExceptions become
 * SdkException<string>.
 */
using AutoMapper;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    internal class WifiService : IWifiService
    {
        private readonly IWifiApi _wifiApi;
        private readonly IMapper _mapper;

        public WifiService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            _wifiApi = EspRestServiceFactory.CreateClient<IWifiApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = securedLocalConnectionInfo.IpAddress,
                ApiKey = securedLocalConnectionInfo.ApiKey
            });
            // The mapper is configured once per service with MappingProfile and is used only for
            // the scanned-network list.
            MapperConfiguration config = new MapperConfiguration(mc => { mc.AddProfile(new MappingProfile()); });
            _mapper = config.CreateMapper();
        }



        /// <summary>
        /// Connect to a Wifi network
        /// </summary>
        /// <param name="ssid"></param>
        /// <param name="password"></param>
        /// <param name="security"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public async Task<HttpResponseMessage> ConnectToNetworkAsync(string ssid, string password, string security = "open",
            string username = "")
        {
            // Null username and password become empty strings, so the WifiConnect object never
            // holds null for them; ssid and security are not normalized and pass on as given.
            if (username is null)
            {
                username = string.Empty;
            }
            if (password is null)
            {
                password = string.Empty;
            }

            try
            {
                var wifiConnect = new WifiConnect
                {
                    Ssid = ssid,
                    Security = security,
                    Password = password,
                    Username = username
                };
                // The raw HttpResponseMessage is returned, so the caller reads its status and body
                // itself.
                return await _wifiApi.ConnectToNetworkAsync(wifiConnect);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Gets Client mode status information
        /// </summary>
        /// <returns></returns>
        public async Task<ClientModeStatusResponse> GetClientModeStatusInformationAsync()
        {
            try
            {
                return await _wifiApi.GetClientModeStatusInformationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
            catch (Exception e)
            {
                // Any other exception, such as an HttpRequestException from a failed connection or
                // a timeout, is reported as 503 Service Unavailable on a new empty GET request,
                // carrying only the exception's message. No other method in this service has such
                // a catch-all.
                throw new SdkException<string>(new HttpRequestMessage(), HttpMethod.Get, HttpStatusCode.ServiceUnavailable, e.Message);
            }
        }

        /// <summary>
        /// Gets Ping status information
        /// </summary>
        /// <returns></returns>
        public async Task<ClientModePingResponse> GetClientModePingInformationAsync()
        {
            try
            {
                return await _wifiApi.GetClientModePingInformationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Starts Ap Mode on the device
        /// </summary>
        /// <returns></returns>
        public async Task StartApModeAsync()
        {
            try
            {
                // Start and stop of access-point mode return nothing, so success is known only by
                // the absence of an exception.
                await _wifiApi.StartApModeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Stop Ap mode on the device
        /// </summary>
        /// <returns></returns>
        public async Task StopApModeAsync()
        {
            try
            {
                await _wifiApi.StopApModeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Gets Ap mode information from the device
        /// </summary>
        /// <returns></returns>
        public async Task<ApModeStatusResponse> GetApModeInformationAsync()
        {
            try
            {
                return await _wifiApi.GetApModeInformationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Resets WiFi settings on the device
        /// </summary>
        /// <returns></returns>
        public async Task ResetSettingsAsync()
        {
            try
            {
                await _wifiApi.ResetSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Starts scanning for a network
        /// </summary>
        /// <returns></returns>
        public async Task<GlobalResult> ScanNetworkUntilSuccessOrTimeOutAsync(CancellationToken cancellationToken, int seconds)
        {
            // The wait counts milliseconds, so seconds must be at most 2,147,483 for the product
            // to fit an int; the same limit holds in the other two polling methods.
            var internalToken = new CancellationTokenSource(seconds * 1000).Token;
            var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, internalToken);

            try
            {
                var success = false;
                var response = new GlobalResult();
                // Cancellation is checked only between calls, because neither the request nor the
                // 300 ms pause observes the token. If the token is already cancelled on entry, no
                // request is sent and a newly constructed GlobalResult is returned.
                while (!success && !combinedSource.IsCancellationRequested)
                {
                    response = await _wifiApi.ScanNetworkAsync();
                    // Success is a Result of "OK" in any letter case, such as "ok" or "Ok"; any
                    // other value brings another request after the pause.
                    success = response.Result.Equals("OK", StringComparison.OrdinalIgnoreCase);
                    if (!success && !combinedSource.IsCancellationRequested)
                    {
                        await Task.Delay(300);
                    }
                }

                // After a timeout this is the last non-OK response, so callers must check Result
                // themselves.
                return response;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Gets scan state
        /// </summary>
        /// <returns></returns>
        public async Task<WifiStateResponse> GetScanStateUntilSuccessOrTimeoutAsync(CancellationToken cancellationToken, int seconds)
        {
            var internalToken = new CancellationTokenSource(seconds * 1000).Token;
            var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, internalToken);
            try
            {
                var success = false;
                var response = new WifiStateResponse();
                while (!success && !combinedSource.IsCancellationRequested)
                {
                    response = await _wifiApi.GetScanStateAsync();
                    // The state is polled every 400 ms until it reads "DONE" in any case; on
                    // timeout, the last state read is returned, whatever it is.
                    success = response.State.Equals("DONE", StringComparison.OrdinalIgnoreCase);
                    if (!success && !combinedSource.IsCancellationRequested)
                    {
                        await Task.Delay(400);
                    }
                }

                return response;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get scanned network list
        /// </summary>
        /// <returns></returns>
        public async Task<List<ScanResult>> GetScannedNetworkListUntilSuccessOrTimeoutAsync(CancellationToken cancellationToken, int seconds)
        {
            var internalToken = new CancellationTokenSource(seconds * 1000).Token;
            var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, internalToken);
            try
            {
                var success = false;
                var response = new List<ScanResultResponse>();
                while (!success && !combinedSource.IsCancellationRequested)
                {
                    response = await _wifiApi.GetScannedNetworkListAsync();
                    // An empty list counts as not ready. A device that sees no networks keeps this
                    // loop running until the timeout, and then an empty list is mapped and
                    // returned.
                    success = response.Count > 0;
                    if (!success && !combinedSource.IsCancellationRequested)
                    {
                        await Task.Delay(300);
                    }
                }
                // Mapping happens once, on the final response, turning each ScanResultResponse
                // into a ScanResult through MappingProfile.
                return _mapper.Map<List<ScanResult>>(response);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
