/*
 * Wraps the device's local HTTP API in one facade. Each public method forwards to one of five
 * per-area services, all built in the constructor from the same connection info, and turns a Refit
 * ApiException into an SdkException<string> that carries the request, method, status and reason.
 * The connect method is the one exception: there an HTTP 500 is reported as success. Several
 * methods also reshape the raw answers: description strings become enum values, signal strengths
 * become ratings, scanned networks are deduplicated by name, and the sensor dictionary is
 * flattened into SensorInfoResponse items. The Wi-Fi scan retries through state checks and a fixed
 * wait, while the connect step polls client status until the requested SSID reports connected or a
 * timeout or the caller's token ends the wait.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Refit;

using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// ESP Service.
    /// </summary>
    public class ESPService : IESPService
    {
        /// <summary>
        /// The five service fields are set once in the constructor and never reassigned afterwards.
        /// Every call on one ESPService instance therefore reaches the same device address with the
        /// same key.
        /// </summary>
        private readonly IConstellationService _constellationService;
        private readonly IDeviceService _deviceService;
        private readonly IErrorsService _errorsService;
        private readonly IGlobalService _globalService;
        private readonly IWifiService _wifiService;

        /// <summary>
        /// Use internal constructor to create ESP Service.
        /// </summary>
        internal ESPService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            // The device, constellation and global services take the IP address and API key as
            // separate values. The errors and Wi-Fi services take the whole
            // SecuredLocalConnectionInfo. All five share the one IHttpClientFactory.
            _deviceService = new DeviceService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _constellationService = new ConstellationService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _errorsService = new ErrorsService(httpClientFactory, securedLocalConnectionInfo);
            _globalService = new GlobalService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _wifiService = _wifiService = new WifiService(httpClientFactory, securedLocalConnectionInfo);
        }

        #region Public methods
        /// <summary>
        /// Retrieve date time and time Zone.
        /// </summary>
        /// <returns>The Date time and Time Zone</returns>
        public async Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync()
        {
            try
            {
                // The device's answer passes through unchanged; only the failure path is
                // translated.
                return await _globalService.GetGlobalDateTimeAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                // Refit reports a non-success HTTP response as ApiException. Rethrowing it as
                // SdkException<string> keeps the request, method, status code and reason phrase,
                // so callers handle one SDK exception type instead of Refit types. The same
                // translation closes the methods below.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set global date and time.
        /// </summary>
        /// <param name="timeZoneInfo"></param>
        /// <returns>A task that represents the asynchronous operation. The task result contains global result.</returns>
        public async Task<GlobalResult> SetGlobalTimeZoneAsync(string timeZoneInfo)
        {
            // Date and time come from the phone's local clock, formatted with the invariant culture;
            // only the time zone comes from the caller. Date yields a full date-time string with a
            // midnight time part. TimeOfDay gives the TimeSpan form, e.g. "14:05:09.1234567".
            // DateTime.Now is read once, so the date and the time always come from the same day.
            var now = DateTime.Now;
            // The request is built from the clock values above. The caller's string goes into
            // Timezone as given, so a null or empty zone is sent just as it arrives.
            var request = new Requests.GlobalDateTimeRequest()
            {
                Date = now.Date.ToString(CultureInfo.InvariantCulture),
                Time = now.TimeOfDay.ToString(),
                Timezone = timeZoneInfo
            };
            try
            {
                // This uses the same endpoint as SetGlobalDateTimeAsync. The only difference is
                // that this method fills in the date and time itself.
                return await _globalService.SetGlobalDateTimeAsync(request).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set device address.
        /// </summary>
        /// <param name="address"></param>
        public async Task SetDeviceAddressAsync(Address address)
        {
            try
            {
                // Each field is wrapped in a UnitValue with an empty unit. The city name and
                // postal code both come from address.City, and the country is sent as its code
                // rather than its name. A null City or Country throws NullReferenceException here,
                // and since that is not an ApiException it reaches the caller untranslated.
                var request = new Requests.GlobalConstellationRequest()
                {
                    City = new UnitValue() { Unit = string.Empty, Value = address.City.Name },
                    Street = new UnitValue() { Unit = string.Empty, Value = address.Street },
                    PostalCode = new UnitValue() { Unit = string.Empty, Value = address.City.PostalCode },
                    Country = new UnitValue() { Unit = string.Empty, Value = address.Country.Code }
                };

                // Only the four address fields are set on this request object; its other
                // constellation properties are left unset.
                await _constellationService.SetGlobalConstellationSettingsAsync(request).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieve device address.
        /// </summary>
        public async Task<AddressResponse> GetDeviceAddressAsync()
        {
            try
            {
                // The address is read back through the constellation service in one call; the
                // response is returned without any mapping.
                return await _constellationService.GetAddressAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                // Failures are translated exactly as in the other methods, so callers see only
                // SdkException<string>.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get access point mode information.
        /// </summary>
        public async Task<ApModeStatus> GetAPModeInformationAsync()
        {
            try
            {
                // The raw AP-mode response is read first, then copied into the SDK model.
                var response = await _wifiService.GetAPModeInformationAsync().ConfigureAwait(false);
                // The device reports Status as a description string, which is mapped to
                // ApModeStatusEnum by that description. The connection error, IP, MAC and SSID are
                // copied unchanged.
                return new ApModeStatus()
                {
                    ConnectionError = response.ConnectionError,
                    Ip = response.Ip,
                    Mac = response.Mac,
                    Ssid = response.Ssid,
                    Status = EnumDescriptionConversion.GetValueFromDescription<ApModeStatusEnum>(response.Status),
                };
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get client mode information.
        /// </summary>
        public async Task<ClientModeStatus> GetClientModeInformationAsync()
        {
            try
            {
                // This status call supplies the IP, MAC, SSID and connection state, and it may
                // also carry the ping and signal fields.
                var response = await _wifiService.GetClientModeStatusInformationAsync().ConfigureAwait(false);

                // When the status response has no value in its first ping field, the ping data is
                // fetched from a second endpoint. The identity fields still come from the first
                // response, while internet connection, both ping results and RSSI come from the
                // second.
                if (response.PingGoogle == null)
                {
                    // Any exception from the second call, of any type, is swallowed. The method
                    // then falls through to the status-only result below instead of failing.
                    try
                    {
                        var deviceResponse = await _wifiService.GetClientModePingInformationAsync().ConfigureAwait(false);
                        // A null ping response also falls through to the status-only result.
                        if (deviceResponse != null)
                        {
                            // Here the signal evaluation is rated from the second response's RSSI
                            // through WifidBMStrength, so it matches the RSSI reported alongside
                            // it.
                            return new ClientModeStatus()
                            {
                                Ip = response.Ip,
                                Mac = response.Mac,
                                Ssid = response.Ssid,
                                Status = EnumDescriptionConversion.GetValueFromDescription<WifiStateEnum>(response.Status),
                                InternetConnection = deviceResponse.InternetConnection,
                                PingGoogle = deviceResponse.PingGoogle,
                                PingIxdalin = deviceResponse.PingIxdalin,
                                Rssi = deviceResponse.Rssi,
                                SignalEvaluation = new WifidBMStrength(deviceResponse.Rssi).GetStrength()
                            };
                        }
                    }
                    catch { }
                }

                // On this path every field comes from the status response, including ping fields
                // that may be null. It is reached when the ping data was already present, or when
                // the second call threw or returned null.
                return new ClientModeStatus()
                {
                    Ip = response.Ip,
                    Mac = response.Mac,
                    Ssid = response.Ssid,
                    Status = EnumDescriptionConversion.GetValueFromDescription<WifiStateEnum>(response.Status),
                    InternetConnection = response.InternetConnection,
                    PingGoogle = response.PingGoogle,
                    PingIxdalin = response.PingIxdalin,
                    Rssi = response.Rssi,
                    SignalEvaluation = new WifidBMStrength(response.Rssi).GetStrength()
                };
            }
            catch (ApiException ex)
            {
                // A failure of the first status call ends the method with the translated
                // exception. Only the second call's failures are swallowed.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieve available networks.
        /// </summary>
        /// <returns>A task that represents the wifi list operation. The task result contains wifi list.</returns>
        public async Task<List<WifiModel>> GetDeviceWifiListAsync(CancellationToken cancellationToken)
        {
            // These lists stay empty unless a scan reaches the Done state, so the method can
            // return an empty list instead of throwing.
            var foundNetworks = new List<WifiModel>();
            var scanResults = new List<ScanResult>();
            try
            {
                // If the device already holds a finished scan (state Done, compared without regard
                // to case), its list is read at once and no new scan is started. Each Wi-Fi helper
                // receives the caller's token and a six-second retry interval. How long each
                // helper keeps retrying is decided inside the Wi-Fi service.
                if ((await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false)).State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                {
                    scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false);
                }
                else
                {
                    // Otherwise a new scan is started. Only a result of OK, compared without case,
                    // goes on to wait for results; any other result leaves scanResults empty.
                    var result = await _wifiService.ScanNetworkUntilSuccessOrTimeOutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false);
                    if (result.Result.Equals("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        // The state is checked once right after the scan is started.
                        if ((await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false)).State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                        {
                            scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false);
                        }
                        else
                        {
                            // If the scan is still running, the method waits a fixed six seconds
                            // and checks one more time. If the state is still not Done, the list
                            // stays empty and an empty result is returned.
                            await Task.Delay(TimeSpan.FromSeconds(6)).ConfigureAwait(false);
                            if ((await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false)).State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                            {
                                scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, retryInSeconds: 6).ConfigureAwait(false);
                            }
                        }
                    }
                }

                // Each scan entry becomes a WifiModel with a fresh Guid. Ids therefore differ
                // between calls even for the same network.
                foreach (var result in scanResults)
                {
                    // Any security mode other than Open counts as secured. Only the two enterprise
                    // modes set IsCompanyPasswordRequired. Strength is rated from the reported
                    // signal strength through WifidBMStrength.
                    var model = new WifiModel
                    {
                        Id = Guid.NewGuid(),
                        Name = result.Ssid,
                        IsSecured = result.Security != WifiSecurityEnum.Open,
                        WifiSecurity = result.Security,
                        IsCompanyPasswordRequired = result.Security == WifiSecurityEnum.Wpa_enterprise || result.Security == WifiSecurityEnum.Wpa2_enterprise,
                        Strength = new WifidBMStrength(result.SignalStrength).GetStrength()
                    };

                    foundNetworks.Add(model);
                }

                // Networks are deduplicated by SSID. GroupBy keeps groups in order of first
                // appearance and First takes the earliest member, so for an SSID heard more than
                // once only the entry the device listed first survives. For example, scan order A,
                // B, A yields A (the first one), then B.
                return foundNetworks
                    .GroupBy(p => p.Name)
                    .Select(x => x.First())
                    .ToList();
            }
            catch (ApiException ex)
            {
                // Cancellation or timeout exceptions raised by the Wi-Fi helpers are not
                // ApiException, so they pass through unchanged.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Give device access to Distributor's WiFi network.
        /// </summary>
        /// <param name="ssid">Distributor's network SSID.</param>
        /// <param name="password">Distributor' network password</param>
        /// <param name="username">Username</param>
        /// <param name="cancellationToken">Token used to cancel the task.</param>
        /// <param name="security">The security associated with the wifi.</param>
        /// <returns>Result of the operation. At true if the operation was successful.</returns>
        public async Task<WifiConfiguration> LinkDeviceToHomeWifiAsync(CancellationToken cancellationToken, string ssid, string password, WifiSecurityEnum security = WifiSecurityEnum.Open, string username = "", int seconds = 15)
        {
            try
            {
                // If the device already reports Connected on the requested SSID, its current
                // settings are returned without sending credentials again. The SSID is compared
                // with ordinal, case-sensitive equality, and the state by comparing the raw status
                // string with the enum's description.
                var clientStatus = await _wifiService.GetClientModeStatusInformationAsync().ConfigureAwait(false);
                if (clientStatus.Ssid == ssid && clientStatus.Status == WifiStateEnum.Connected.GetDescription())
                {
                    return new WifiConfiguration()
                    {
                        IpAddress = clientStatus.Ip,
                        MacAddress = clientStatus.Mac,
                        NetworkName = clientStatus.Ssid,
                        Status = EnumDescriptionConversion.GetValueFromDescription<WifiStateEnum>(clientStatus.Status),
                    };
                }

                // The timeout clock starts before the connect request, so time spent in that
                // request and in the fixed pause counts against it; the default of 15 seconds
                // gives 15000 ms. The linked source is cancelled when either the caller's token or
                // the timeout fires.
                var timeoutSource = new CancellationTokenSource(seconds * 1000);
                var timeoutToken = timeoutSource.Token;
                var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutToken);

                // The security enum is sent as its description string. The username is passed
                // through as given and is empty by default.
                await _wifiService.ConnectToNetworkAsync(ssid, password, security.GetDescription(), username).ConfigureAwait(false);

                // A fixed 1.5-second pause comes before the first status poll, and it also counts
                // against the timeout.
                await Task.Delay(1500).ConfigureAwait(false);

                var connectSuccess = false;
                // The loop polls about every 1.2 seconds until the device is connected to the
                // requested SSID or the linked token is cancelled. Cancellation is checked only
                // between polls, so a status call already running is not interrupted. The loop can
                // therefore run past the timeout by up to one call and one delay.
                while (!connectSuccess && !combinedSource.IsCancellationRequested)
                {
                    clientStatus = await _wifiService.GetClientModeStatusInformationAsync().ConfigureAwait(false);
                    // Both the state and the SSID are checked here, so only being connected to
                    // the requested network ends the loop.
                    connectSuccess = clientStatus.Ssid == ssid && clientStatus.Status == WifiStateEnum.Connected.GetDescription();

                    // The delay is skipped once the device is connected or cancellation is
                    // requested, so the loop exits straight away.
                    if (!connectSuccess && !combinedSource.IsCancellationRequested)
                    {
                        await Task.Delay(1200).ConfigureAwait(false);
                    }
                }

                // This returns the values from the last poll, which is the one that matched.
                if (connectSuccess)
                {
                    return new WifiConfiguration()
                    {
                        IpAddress = clientStatus.Ip,
                        MacAddress = clientStatus.Mac,
                        NetworkName = clientStatus.Ssid,
                        Status = EnumDescriptionConversion.GetValueFromDescription<WifiStateEnum>(clientStatus.Status),
                    };
                }

                // A timeout or a cancelled caller token ends here, not with
                // OperationCanceledException. The method throws an SdkException with an empty
                // request, method GET, status Unauthorized and the reason "Connection failed". The
                // SdkException handler below catches it and, since its status is not 500, rethrows
                // it.
                throw new SdkException<string>(new HttpRequestMessage(), HttpMethod.Get, HttpStatusCode.Unauthorized, "Connection failed");
            }
            catch (ApiException ex)
            {
                // An HTTP 500 from any Wi-Fi call in this method is reported as success. The
                // caller gets a WifiConfiguration that holds only the requested SSID and a
                // Connected status, with no IP or MAC. Other statuses are translated as usual.
                if (ex.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return new WifiConfiguration()
                    {
                        NetworkName = ssid,
                        Status = WifiStateEnum.Connected
                    };
                }

                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
            catch (SdkException<string> ex)
            {
                // The same 500 rule applies when the Wi-Fi service itself throws
                // SdkException<string>. Any other status, including the Unauthorized timeout
                // above, is rethrown.
                if (ex.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return new WifiConfiguration()
                    {
                        NetworkName = ssid,
                        Status = WifiStateEnum.Connected
                    };
                }

                throw ex;
            }
        }

        /// <summary>
        /// Set global date and time.
        /// </summary>
        /// <param name="globalDateTime"></param>
        public async Task<GlobalResult> SetGlobalDateTimeAsync(Requests.GlobalDateTimeRequest globalDateTime)
        {
            try
            {
                // The caller's request is sent as it is. SetGlobalTimeZoneAsync builds the same
                // request type from the local clock instead.
                return await _globalService.SetGlobalDateTimeAsync(globalDateTime).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves device icon from constellation.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains device icon.</returns>
        public async Task<string> GetDeviceIconAsync()
        {
            try
            {
                // This fetches the whole constellation settings object and returns only the icon's
                // Value, dropping its unit. A null Icon in the response throws
                // NullReferenceException, which is not translated.
                var results = await _constellationService.GetGlobalConstellationSettingsAsync().ConfigureAwait(false);
                return results.Icon.Value;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves device name from constellation.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains device name.</returns>
        public async Task<string> GetDeviceNameAsync()
        {
            try
            {
                // This is the same settings read as GetDeviceIconAsync, so fetching both the name
                // and the icon costs two requests.
                var results = await _constellationService.GetGlobalConstellationSettingsAsync().ConfigureAwait(false);
                return results.DeviceName.Value;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Remove all other parameters from constellation, such as filter age, own constellation parameters.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains global result.</returns>
        public async Task<GlobalResult> DeviceResetAsync()
        {
            try
            {
                // This reset goes through the global service's DeviceResetAsync;
                // DeviceFactoryResetAsync below calls FactoryResetAsync instead.
                return await _globalService.DeviceResetAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves error list.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains list of errors.</returns>
        public async Task<List<Error>> GetErrorListAsync()
        {
            try
            {
                // Each raw error is copied field by field. Only Severity changes type: it is
                // mapped from its description string to FailureSeverityEnum. The device's order is
                // kept, and an empty list from the device gives an empty result.
                var erros = await _errorsService.GetErrorListAsync().ConfigureAwait(false);
                var errorResponse = new List<Error>();
                foreach (var error in erros)
                {
                    var err = new Error
                    {
                        Code = error.Code,
                        Description = error.Description,
                        Severity = EnumDescriptionConversion.GetValueFromDescription<FailureSeverityEnum>(error.Severity),
                        Time = error.Time
                    };

                    errorResponse.Add(err);
                }

                return errorResponse;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Clears the error list.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains global result.</returns>
        public async Task<GlobalResult> ClearErrorListAsync()
        {
            try
            {
                // The errors service's result is returned without mapping.
                return await _errorsService.ClearErrorListAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves if our authentication key is valid or not.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains a bool that indicates if the operation was successful or not.</returns>
        public async Task<bool> ValidateAuthenticationKeyAsync()
        {
            try
            {
                // The boolean comes straight from the device service. A failure that reaches this
                // method as ApiException becomes an SdkException rather than false.
                return await _deviceService.ValidateAuthenticationKeyAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Start Access Point Mode
        /// </summary>
        public async Task StartAPModeAsync()
        {
            try
            {
                // This sends the start request through the Wi-Fi service and returns nothing. To
                // confirm the device's state afterwards, use GetAPModeInformationAsync.
                await _wifiService.StartAPModeAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Stop Access Point Mode
        /// </summary>
        public async Task StopAPModeAsync()
        {
            try
            {
                // This is the counterpart of StartAPModeAsync; it also returns no status.
                await _wifiService.StopAPModeAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Reset Wifi Settings
        /// </summary>
        public async Task ResetSettingsAndGoToAPModeAsync()
        {
            try
            {
                // This issues one reset request through the Wi-Fi service and returns nothing.
                await _wifiService.ResetSettingsAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Factory Reset
        /// </summary>
        public async Task<GlobalResult> DeviceFactoryResetAsync()
        {
            try
            {
                // The factory reset goes through the global service on a call separate from
                // DeviceResetAsync, and the device's GlobalResult is returned unchanged.
                return await _globalService.FactoryResetAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieve WiFi configuration
        /// </summary>
        public async Task<WifiConfiguration> GetWifiConfigurationAsync()
        {
            try
            {
                // Client status is read once, without the polling of LinkDeviceToHomeWifiAsync or
                // the ping lookup of GetClientModeInformationAsync. Only the IP, MAC, SSID and
                // mapped state are kept.
                var response = await _wifiService.GetClientModeStatusInformationAsync().ConfigureAwait(false);
                return new WifiConfiguration()
                {
                    IpAddress = response.Ip,
                    MacAddress = response.Mac,
                    NetworkName = response.Ssid,
                    Status = EnumDescriptionConversion.GetValueFromDescription<WifiStateEnum>(response.Status),
                };
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Constellation must set/update the device name.
        /// </summary>
        /// <param name="deviceName">The new device name to be set/updated.</param>
        public async Task SetDeviceNameAsync(string deviceName)
        {
            try
            {
                // Only DeviceName is set on this request. It goes to the same settings endpoint
                // that SetDeviceAddressAsync fills with address fields, wrapped in the same
                // empty-unit UnitValue.
                var constellationRequest = new Requests.GlobalConstellationRequest()
                {
                    DeviceName = new UnitValue()
                    {
                        Unit = string.Empty,
                        Value = deviceName
                    }
                };

                await _constellationService.SetGlobalConstellationSettingsAsync(constellationRequest).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Constellation must set/update the device icon.
        /// </summary>
        /// <param name="deviceIcon">The new device icon to be set/updated.</param>
        public async Task SetDeviceIconAsync(string deviceIcon)
        {
            try
            {
                // Only Icon is set on this request, in the same form as the device name.
                var constellationRequest = new Requests.GlobalConstellationRequest()
                {
                    Icon = new UnitValue()
                    {
                        Unit = string.Empty,
                        Value = deviceIcon
                    }
                };

                await _constellationService.SetGlobalConstellationSettingsAsync(constellationRequest).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set Legislation country code.
        /// </summary>
        /// <param name="countryCode">Country ISO code</param>
        /// <returns></returns>
        public async Task SetLegislationCountryCodeAsync(string countryCode)
        {
            try
            {
                // The country code is sent as given; nothing here checks its format.
                var constellationRequest = new Requests.GlobalConstellationRequest()
                {
                    LegislationCountry = new UnitValue()
                    {
                        Unit = string.Empty,
                        Value = countryCode
                    }
                };

                await _constellationService.SetGlobalConstellationSettingsAsync(constellationRequest).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get Legislation country code.
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetLegislationCountryCodeAsync()
        {
            try
            {
                // This read has its own constellation call, unlike the icon and name getters,
                // which pull the full settings object.
                return await _constellationService.GetLegislationCountryCodeAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves sensors from device.
        /// </summary>
        /// <returns>A task that represents the sensors retrieval operation. The task result contains a list of SensorInfoResponse objects.</returns>
        public async Task<List<SensorInfoResponse>> GetSensorInfoAsync()
        {
            // The list is created outside the try because it is returned after the loop. If the
            // device reports no sensor of a known type, it is returned empty.
            var sensorList = new List<SensorInfoResponse>();

            try
            {
                // The constellation service returns a dictionary of sensor objects. Only its
                // values are used, and the keys are ignored.
                var dictionarySensors = await _constellationService.GetSensorListAsync().ConfigureAwait(false);

                if (dictionarySensors == null)
                {
                    // The null case is raised as a NullReferenceException with a message. Because
                    // it is not an ApiException, it reaches the caller untranslated.
                    throw new NullReferenceException("The device returned a null response for sensors.");
                }

                // The loop dispatches on the raw SensorType string. Each case casts to the
                // concrete response type for its string, so an object whose type does not match
                // its string throws InvalidCastException. String values not listed here are
                // skipped. The output follows the order in which the dictionary yields its values.
                foreach (var sensor in dictionarySensors.Values)
                {
                    switch (sensor.SensorType)
                    {
                        // Each case builds a parameter dictionary that maps a fixed key (here
                        // "temperature") to the (Unit, Value) string pair from the device.
                        case "temp":
                            {
                                var sensorCast = (ConstellationSensorTemperatureResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "temperature",  (sensorCast.Parameter.Temperature.Unit, sensorCast.Parameter.Temperature.Value)},
                                };

                                // Here the SensorType comes from a description lookup on the raw
                                // string. The avoc, press, dust and comfort_idx cases set the enum
                                // directly instead.
                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorCast.SensorType),
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "rh":
                            {
                                // The humidity case follows the temperature pattern, with one
                                // parameter under the key "humidity".
                                var sensorCast = (ConstellationSensorRelativeHumidityResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "humidity",  (sensorCast.Parameter.Humidity.Unit, sensorCast.Parameter.Humidity.Value)},
                                };

                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorCast.SensorType),
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "co2":
                            {
                                // The CO2 reading is stored under the key "concentration", the
                                // same key the avoc case uses for its own concentration.
                                var sensorCast = (ConstellationSensorCo2Response)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "concentration",  (sensorCast.Parameter.Co2.Unit, sensorCast.Parameter.Co2.Value)},
                                };

                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorCast.SensorType),
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "avoc":
                            {
                                // The avoc sensor carries four readings: the raw value and its
                                // maximum, and the concentration and its maximum.
                                var sensorCast = (ConstellationSensorAvocResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "max_raw",  (sensorCast.Parameter.MaxRaw.Unit, sensorCast.Parameter.MaxRaw.Value)},
                                    { "max_concentration",  (sensorCast.Parameter.MaxConcentration.Unit, sensorCast.Parameter.MaxConcentration.Value)},
                                    { "raw",  (sensorCast.Parameter.Raw.Unit, sensorCast.Parameter.Raw.Value)},
                                    { "concentration",  (sensorCast.Parameter.Concentration.Unit, sensorCast.Parameter.Concentration.Value)},
                                };

                                // The type is set to SensorType.Voc directly rather than looked up
                                // from the string "avoc".
                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = SensorType.Voc,
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "press":
                            {
                                // The pressure case has one parameter under "pressure".
                                var sensorCast = (ConstellationSensorPressureResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "pressure",  (sensorCast.Parameter.Pressure.Unit, sensorCast.Parameter.Pressure.Value)},
                                };

                                // The type is set to AtmosphericPressure directly rather than
                                // looked up from "press".
                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = SensorType.AtmosphericPressure,
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "light":
                            {
                                // The light case has one parameter under "lux", and its type comes
                                // from the description lookup.
                                var sensorCast = (ConstellationSensorLightResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "lux",  (sensorCast.Parameter.Lux.Unit, sensorCast.Parameter.Lux.Value)},
                                };

                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorCast.SensorType),
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "sound":
                            {
                                // The noise sensor reports a level together with its minimum and
                                // maximum, all in one entry.
                                var sensorCast = (ConstellationSensorNoiseResponse)sensor;
                                var param = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "maximum",  (sensorCast.Parameter.Maximum.Unit, sensorCast.Parameter.Maximum.Value)},
                                    { "minimum",  (sensorCast.Parameter.Minimum.Unit, sensorCast.Parameter.Minimum.Value)},
                                    { "level",  (sensorCast.Parameter.Level.Unit, sensorCast.Parameter.Level.Value)},
                                };

                                var item = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorCast.SensorType),
                                    Parameters = param
                                };

                                sensorList.Add(item);
                                break;
                            }
                        case "dust":
                            {
                                // One dust sensor becomes three entries, one per particle size.
                                // Each has a single parameter and the sensor name with a size
                                // suffix, and all three share the same Active flag. For example, a
                                // sensor named dust yields dust_1.0, dust_2.5 and dust_10.
                                var sensorCast = (ConstellationSensorDustResponse)sensor;

                                var paramPm1_0 = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "pm1_0",  (sensorCast.Parameter.Pm1_0.Unit, sensorCast.Parameter.Pm1_0.Value)},
                                };

                                // The PM1.0 entry comes first, with its type set directly to
                                // Pm1_0.
                                var itemPm1_0 = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName + "_1.0",
                                    SensorType = SensorType.Pm1_0,
                                    Parameters = paramPm1_0
                                };

                                sensorList.Add(itemPm1_0);

                                var paramPm2_5 = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "pm2_5",  (sensorCast.Parameter.Pm2_5.Unit, sensorCast.Parameter.Pm2_5.Value)},
                                };

                                // The PM2.5 entry is added second.
                                var itemPm2_5 = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName + "_2.5",
                                    SensorType = SensorType.Pm2_5,
                                    Parameters = paramPm2_5
                                };

                                sensorList.Add(itemPm2_5);

                                var paramPm10 = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "pm10",  (sensorCast.Parameter.Pm10.Unit, sensorCast.Parameter.Pm10.Value)},
                                };

                                // The PM10 entry is added last.
                                var itemPm10 = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName + "_10",
                                    SensorType = SensorType.Pm10,
                                    Parameters = paramPm10
                                };

                                sensorList.Add(itemPm10);
                                break;
                            }
                        case "comfort_idx":
                            {
                                // The comfort index becomes one entry with eight parameters: a
                                // general value plus one value per category. The category keys
                                // reuse the type strings of the other cases, so the noise
                                // component is stored under "sound".
                                var sensorCast = (ConstellationSensorComfortIndexResponse)sensor;
                                var skippedParam = new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "general",  (sensorCast.Parameter.General.Unit, sensorCast.Parameter.General.Value)},
                                    { "co2",  (sensorCast.Parameter.Co2.Unit, sensorCast.Parameter.Co2.Value)},
                                    { "dust",  (sensorCast.Parameter.Dust.Unit, sensorCast.Parameter.Dust.Value)},
                                    { "light",  (sensorCast.Parameter.Light.Unit, sensorCast.Parameter.Light.Value)},
                                    { "sound",  (sensorCast.Parameter.Noise.Unit, sensorCast.Parameter.Noise.Value)},
                                    { "rh",  (sensorCast.Parameter.RelativeHumidity.Unit, sensorCast.Parameter.RelativeHumidity.Value)},
                                    { "avoc",  (sensorCast.Parameter.Avoc.Unit, sensorCast.Parameter.Avoc.Value)},
                                    { "temp",  (sensorCast.Parameter.Temperature.Unit, sensorCast.Parameter.Temperature.Value)}
                                };

                                var itemSkipped = new SensorInfoResponse()
                                {
                                    Active = sensorCast.Active,
                                    SensorName = sensorCast.SensorName,
                                    SensorType = SensorType.ComfortIndex,
                                    Parameters = skippedParam
                                };

                                // The comfort entry keeps the sensor's own name, unlike the
                                // suffixed dust entries.
                                sensorList.Add(itemSkipped);
                                break;
                            }
                    }
                }
            }
            catch (ApiException ex)
            {
                // Any failure inside the loop other than an ApiException leaves the method without
                // returning the partly filled list.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }

            // The list is returned only when no exception occurred, so the caller never gets a
            // partly filled list.
            return sensorList;
        }

        /// <summary>
        /// Returns the list of the active sensors in the device. It returns a minimal information, without parameter level.
        /// If you need more information about the parameters call GetSensorInfo().
        /// </summary>
        /// <returns>The list of the sensors in the device.</returns>
        public async Task<List<SensorInfoResponse>> GetLiveDataAsync()
        {
            try
            {
                // Live data already arrives shaped as SensorInfoResponse from the constellation
                // service, so no per-type mapping happens here.
                return await _constellationService.GetLiveDataAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves firmware version.
        /// </summary>
        /// <returns>The firmware version of the device.</returns>
        public async Task<Version> GetFirmwareVersion()
        {
            try
            {
                // The Version object is built by the constellation service; this method only
                // translates failures.
                return await _constellationService.GetFirmwareVersion().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Update software
        /// </summary>
        public async Task UpdateSoftwareAsync()
        {
            try
            {
                // The method completes when the global service call completes. Nothing here waits
                // on or checks the update itself.
                await _globalService.UpdateSoftwareAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Retrieves a simple información response to confirm that the serial connection has been succesfully established.
        /// </summary>
        /// <returns>Empty response with HTTP Status Code 200 for OK.</returns>
        public async Task<HttpResponseMessage> PingDeviceAsync()
        {
            try
            {
                // The raw HttpResponseMessage is handed to the caller, who then owns it and can
                // read its status code to confirm the connection.
                return await _deviceService.PingDeviceAsync().ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
        #endregion
    }
}
