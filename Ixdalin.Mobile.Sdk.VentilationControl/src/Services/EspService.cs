/*
 * Wraps the device's local HTTP API behind one facade: each public method calls one of five helper
 * services and turns a Refit ApiException into SdkException<string>, and some methods reshape
 * device responses into SDK models. The helpers are built once in the constructor from the same
 * HTTP client factory and connection info, and the class keeps no other state. Most methods make a
 * single request. GetDeviceWifiListAsync chains scan-state checks, a scan, a wait and a list read.
 * LinkDeviceToHomeWifiAsync sends a connect request and then polls the status until it sees the
 * requested network or times out. GetSensorInfoAsync turns typed sensor responses into uniform
 * records.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    using global::AutoMapper;

    using Microsoft.Extensions.Http;

    using Ixdalin.Mobile.Sdk.Core.Exceptions;
    using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
    using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
    using Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal;

    using Refit;

    using System.Globalization;
    using System.Net;

    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    using Sdk.Core.Models;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using System.Net.Http;

    /// <summary>
    /// Every method here follows the same pattern: it calls one helper, and on a Refit ApiException
    /// it throws SdkException&lt;string&gt; built from that exception's request message, HTTP
    /// method, status code and reason phrase. Exceptions of other types pass through unchanged,
    /// except where a method catches them itself.
    /// </summary>
    public class EspService : IEspService
    {
        /// <summary>
        /// The five helpers are assigned only in the constructor and never replaced, so every call
        /// on one instance goes to the same device address with the same API key.
        /// </summary>
        private readonly IConstellationService _constellationService;
        private readonly IDeviceService _deviceService;
        private readonly IErrorsService _errorsService;
        private readonly IGlobalService _globalService;
        private readonly IWifiService _wifiService;

        /// <summary>
        /// Being internal, the constructor can only be called from inside this assembly. The
        /// connection info is dereferenced at once, so a null argument fails here with a
        /// NullReferenceException rather than on the first request. The device, constellation and
        /// global helpers receive the IP address and key as separate values, while the errors and
        /// Wi-Fi helpers take the whole connection info object.
        /// </summary>
        internal EspService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        {
            _deviceService = new DeviceService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);

            _constellationService = new ConstellationService(
                httpClientFactory,
                securedLocalConnectionInfo.IpAddress,
                securedLocalConnectionInfo.ApiKey);

            _errorsService = new ErrorsService(httpClientFactory, securedLocalConnectionInfo);

            _globalService = new GlobalService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);

            _wifiService =
                _wifiService = new WifiService(httpClientFactory, securedLocalConnectionInfo);
        }

        /// <summary>
        /// Returns the device's full date/time response, not just a time zone.
        /// </summary>
        public async Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync()
        {
            // The device's response is returned as is. Only an ApiException is translated, and any
            // other exception type reaches the caller unwrapped.
            try
            {
                return await _globalService.GetGlobalDateTimeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }


        /// <summary>
        /// Date and time come from one reading of the phone's local clock at call time, and only
        /// the time zone comes from the caller. The date is formatted with the invariant culture.
        /// </summary>
        public async Task<GlobalResult> SetGlobalTimeZoneAsync(string timeZoneInfo)
        {
            // Reading the clock once keeps date and time consistent. Two separate reads around
            // midnight could pair one day's date with the next day's time.
            var now = DateTime.Now;
            // now.Date still carries a midnight time part, so the invariant general format yields
            // the date followed by 00:00:00. TimeOfDay uses the culture-independent TimeSpan
            // format, for example 14:05:09.1234567, and the fraction appears only when it is not
            // zero.
            var request = new GlobalDateTimeRequest
            {
                Date = now.Date.ToString(CultureInfo.InvariantCulture),
                Time = now.TimeOfDay.ToString(),
                Timezone = timeZoneInfo
            };
            // The request goes through the same helper call as SetGlobalDateTimeAsync, so this
            // method only fills in the phone's clock before delegating.
            try
            {
                return await _globalService.SetGlobalDateTimeAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Copies four parts of the address into a constellation request, each as a UnitValue with
        /// an empty unit. The street is taken directly, while city name, postal code and country
        /// code come from the nested City and Country objects. Those objects must be non-null,
        /// because a NullReferenceException raised while building the request is not an
        /// ApiException and escapes unwrapped.
        /// </summary>
        public async Task SetDeviceAddressAsync(Ixdalin.Mobile.Sdk.Core.Models.Address address)
        {
            try
            {
                var request = new GlobalConstellationRequest
                {
                    City = new UnitValue{ Unit = string.Empty, Value = address.City.Name  },
                    Street = new UnitValue{ Unit = string.Empty, Value = address.Street },
                    PostalCode =new UnitValue{ Unit = string.Empty, Value = address.City.PostalCode },
                    Country = new UnitValue{ Unit = string.Empty, Value = address.Country.Code },
                };
                // DeviceName, Icon and LegislationCountry stay unassigned in this request. The
                // setters for those further down each send their own request with only their one
                // field assigned, so every setting is written by a separate call.
                await _constellationService.SetGlobalConstellationSettingsAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// The helper's AddressResponse is returned unchanged and is not converted back into the
        /// Address model that SetDeviceAddressAsync accepts.
        /// </summary>
        public async Task<AddressResponse> GetDeviceAddressAsync()
        {
            try
            {
                return await _constellationService.GetAddressAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<ApModeStatus> GetApModeInformationAsync()
        {
            try
            {
                // The raw response is copied field by field into ApModeStatus. Only Status is
                // converted, from the device's text to ApModeStatusEnum through the
                // GetValueFromDescription extension.
                var result = await _wifiService.GetApModeInformationAsync();
                return new ApModeStatus
                {
                    ConnectionError = result.ConnectionError,
                    Ip = result.Ip,
                    Mac = result.Mac,
                    Ssid = result.Ssid,
                    Status = result.Status.GetValueFromDescription<ApModeStatusEnum>()
                };
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<ClientModeStatus> GetClientModeInformationAsync()
        {
            try
            {
                // The client status response supplies IP, MAC, SSID and Status in every returned
                // result. Ping and signal fields come from either this response or a second
                // request.
                var clientModeStatusResponse = await _wifiService.GetClientModeStatusInformationAsync();

                // A null PingGoogle is the only trigger for the extra ping request. When it is
                // present, the status response alone supplies every field, including
                // InternetConnection, the ping values and Rssi.
                if (clientModeStatusResponse.PingGoogle == null)
                {
                    try
                    {
                        // In this branch, connection, ping and Rssi values come from the ping
                        // response, and SignalEvaluation is derived from that response's Rssi, not
                        // from the status response's Rssi.
                        var result = await _wifiService.GetClientModePingInformationAsync();
                        if (result != null)
                        {
                            return new ClientModeStatus
                                       {
                                           Ip = clientModeStatusResponse.Ip,
                                           Mac = clientModeStatusResponse.Mac,
                                           Ssid = clientModeStatusResponse.Ssid,
                                           Status = clientModeStatusResponse.Status.GetValueFromDescription<WifiStateEnum>(),
                                           InternetConnection = result.InternetConnection,
                                           PingGoogle = result.PingGoogle,
                                           PingIxdalin = result.PingIxdalin,
                                           Rssi = result.Rssi,
                                           SignalEvaluation = new WifidBmStrength(result.Rssi).GetStrength(),
                                       };
                        }
                    }
                    catch
                    {
                        // ignore error
                    }
                }

                // Reached when PingGoogle was present, when the ping request returned null, or
                // when it threw. The empty catch above swallows every exception type, ApiException
                // included. In the last two cases PingGoogle in the result stays null, because it
                // is copied from the status response.
                return new ClientModeStatus
                {
                    Ip = clientModeStatusResponse.Ip,
                    Mac = clientModeStatusResponse.Mac,
                    Ssid = clientModeStatusResponse.Ssid,
                    Status = clientModeStatusResponse.Status.GetValueFromDescription<WifiStateEnum>(),
                    InternetConnection = clientModeStatusResponse.InternetConnection,
                    PingGoogle = clientModeStatusResponse.PingGoogle,
                    PingIxdalin = clientModeStatusResponse.PingIxdalin,
                    Rssi = clientModeStatusResponse.Rssi,
                    SignalEvaluation = new WifidBmStrength(clientModeStatusResponse.Rssi).GetStrength(),
                };
            }
            catch (ApiException ex)
            {
                // Only ApiExceptions from the first status request reach this handler, because the
                // inner catch swallows errors from the ping request.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Lists the networks the device can see. It reuses a finished scan when one exists, and
        /// otherwise starts a new scan and waits for it.
        /// </summary>
        public async Task<List<WifiModel>> GetDeviceWifiListAsync(CancellationToken cancellationToken)
        {
            // Both lists start empty, so every path that never reaches a Done state returns an
            // empty list instead of throwing.
            var wifiModelResponses = new List<WifiModel>();
            var scanResults = new List<ScanResult>();

            try
            {
                // If the device already reports Done, the stored results are read without starting
                // a new scan. The state text is compared case-insensitively, so done or DONE also
                // match.
                var stateResult = await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, 6);

                if (stateResult.State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                {
                    scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, 6);
                }
                else
                {
                    // A new scan starts only when no finished scan was reported. If the reply is
                    // not OK, the scan list stays empty and the method returns no networks.
                    var scanResult = await _wifiService.ScanNetworkUntilSuccessOrTimeOutAsync(cancellationToken, 6);
                    if (scanResult.Result.Equals("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        // The state is checked straight after the scan is accepted. A scan that is
                        // still running falls through to the wait branch below.
                        var state = await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, 6);

                        if (state.State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                        {
                            scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, 6);
                        }
                        else
                        {
                            // This waits 6 seconds before checking the state once more. After
                            // this second check there are no further attempts.
                            await Task.Delay(TimeSpan.FromSeconds(6), cancellationToken);
                            // If the token is cancelled during the wait, Task.Delay above throws
                            // an OperationCanceledException, which is not an ApiException and so
                            // reaches the caller unwrapped.
                            var stateAfterWait = await _wifiService.GetScanStateUntilSuccessOrTimeoutAsync(cancellationToken, 6);
                            // Any state other than Done at this point ends the call with an empty
                            // list. A later call that finds the state Done at its first check
                            // reads the stored results without scanning again.
                            if (stateAfterWait.State.Equals("Done", StringComparison.OrdinalIgnoreCase))
                            {
                                scanResults = await _wifiService.GetScannedNetworkListUntilSuccessOrTimeoutAsync(cancellationToken, 6);
                            }
                        }
                    }
                }

                // The loop keeps the order of scanResults, and the deduplication below depends on
                // that order.
                foreach (var scanResponse in scanResults)
                {
                    // Each entry gets a fresh random Id, so Ids differ between calls even for the
                    // same network and cannot be used to match results across scans. A network
                    // counts as secured for any security value other than Open, and as needing a
                    // company password only for WPA and WPA2 Enterprise.
                    var wifiModelResponse = new WifiModel
                    {
                        Id = Guid.NewGuid(),
                        Name = scanResponse.Ssid,
                        IsSecured = scanResponse.Security != WifiSecurityEnum.Open,
                        WifiSecurity = scanResponse.Security,
                        IsCompanyPasswordRequired = scanResponse.Security is WifiSecurityEnum.WpaEnterprise or WifiSecurityEnum.Wpa2Enterprise,
                        Strength = new WifidBmStrength(scanResponse.SignalStrength).GetStrength()
                    };
                    wifiModelResponses.Add(wifiModelResponse);
                }

                // Deduplicates by SSID alone. GroupBy keeps groups in order of first appearance
                // and First takes the earliest entry. For scan results A with signal strength -50,
                // then B, then A with -70, the result is A at -50 followed by B, whatever the
                // later entry's strength or security. Anonymous-type equality compares names
                // case-sensitively, so SSIDs that differ only in case stay separate.
                return wifiModelResponses.GroupBy(p => new { p.Name }).Select(x => x.First()).ToList();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Joins the device to the given network. It returns the Wi-Fi configuration once the
        /// status shows that SSID as connected, and throws if the timeout or the caller's token
        /// ends the wait first.
        /// </summary>
        public async Task<WifiConfiguration> LinkDeviceToHomeWifiAsync(
            CancellationToken cancellationToken,
            string ssid,
            string password,
            WifiSecurityEnum security = WifiSecurityEnum.Open,
            string username = "",
            int seconds = 40)
        {
            // If the device already reports the requested SSID as Connected, no connect request is
            // sent. The SSID comparison is ordinal and case-sensitive. A failure of this first
            // status read is not caught here and reaches the caller as the SdkException thrown by
            // GetWifiConfigurationAsync.
            var wifiConfig = await GetWifiConfigurationAsync();
            if (wifiConfig.NetworkName == ssid && wifiConfig.Status == WifiStateEnum.Connected)
            {
                return wifiConfig;
            }

            // timeout after 40s by default
            var timeOutSource = new CancellationTokenSource(seconds * 1000).Token;
            // The linked token is cancelled by whichever comes first, the caller's token or the
            // timer. The timer starts on the line above, before the connect request, so however
            // long that request blocks counts against the budget. A negative seconds value makes
            // the CancellationTokenSource constructor throw ArgumentOutOfRangeException.
            var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeOutSource);

            try
            {
                // The security enum is sent as its description text through GetDescription, and
                // username is passed even when it is the empty default.
                await _wifiService.ConnectToNetworkAsync(ssid, password, security.GetDescription(), username);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }

            // /wifi/client/connect is a blocking API call.
            // Before we continue, we need to wait for the EC to really connect to the network
            // and save the config until next boot, else the /wifi/client/status?cmd=1 is still saying it's connected to the old network
            // This 1.5sec is only needed first, then we can do while true loop without delay in wifi status

            await Task.Delay(1500);

            // The linked token is checked only between attempts. It is not passed to the status
            // read or to the delays, so an attempt already running when the timeout expires still
            // completes.
            var connectSuccess = false;
            // With the default of 40 seconds and status reads that answer at once, the initial
            // wait takes 1.5 seconds and each later attempt adds 1.2 seconds. That allows at most
            // roughly 32 polls, fewer by the time the connect request itself took.
            while (!connectSuccess && !combinedSource.IsCancellationRequested)
            {
                try
                {
                    // A failed read counts as an unsuccessful poll rather than ending the loop,
                    // and wifiConfig keeps its previous value when the read throws.
                    wifiConfig = await GetWifiConfigurationAsync();
                    connectSuccess = wifiConfig.NetworkName == ssid && wifiConfig.Status == WifiStateEnum.Connected;
                }
                catch (Exception)
                {
                    // keep trying to see if the network config is finished and device reconnected.
                }

                // The pause is skipped once the device is connected or the token is cancelled, so
                // success returns without an extra 1.2-second wait.
                if (!connectSuccess && !combinedSource.IsCancellationRequested)
                {
                    await Task.Delay(1200);
                }
            }

            // connectSuccess becomes true only right after a read that matched, and that read's
            // result is in wifiConfig. So the configuration returned here always describes the
            // requested network.
            if (connectSuccess)
            {
                return wifiConfig;
            }

            // Timeout and caller cancellation are both reported this way: ServiceUnavailable with
            // the reason Connection failed and an empty GET request message, never an
            // OperationCanceledException. If the caller's token is already cancelled on entry, the
            // connect request is still sent, the loop body never runs, and this exception follows
            // the 1.5-second wait.
            throw new SdkException<string>(new HttpRequestMessage(), HttpMethod.Get, HttpStatusCode.ServiceUnavailable, "Connection failed");
        }

        /// <summary>
        /// Unlike SetGlobalTimeZoneAsync, the caller supplies date, time and time zone, and the
        /// request is forwarded unchanged.
        /// </summary>
        public async Task<GlobalResult> SetGlobalDateTimeAsync(GlobalDateTimeRequest globalDateTime)
        {
            try
            {
                return await _globalService.SetGlobalDateTimeAsync(globalDateTime);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<string> GetDeviceIconAsync()
        {
            try
            {
                // The icon and name getters each fetch the full constellation settings and return
                // one UnitValue's Value, dropping its unit. Reading both therefore costs two
                // requests.
                var constellationSettings = await _constellationService.GetGlobalConstellationSettingsAsync();
                return constellationSettings.Icon.Value;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<string> GetDeviceNameAsync()
        {
            try
            {
                var constellationSettings = await _constellationService.GetGlobalConstellationSettingsAsync();
                return constellationSettings.DeviceName.Value;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// DeviceResetAsync and DeviceFactoryResetAsync call different helper methods. Both return
        /// the device's GlobalResult without inspecting it, so the caller has to check it.
        /// </summary>
        public async Task<GlobalResult> DeviceResetAsync()
        {
            try
            {
                return await _globalService.DeviceResetAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<List<VentilationControl.Models.Error>> GetErrorListAsync()
        {
            try
            {
                // Each device error is converted into the SDK Error model in the order the device
                // returned it, with the severity text mapped to FailureSeverityEnum. An empty
                // device list gives an empty result.
                var errorList = await _errorsService.GetErrorListAsync();
                var tempList = new List<VentilationControl.Models.Error>();

                foreach (var error in errorList)
                {
                    var newError = new VentilationControl.Models.Error
                    {
                        Code = error.Code,
                        Description = error.Description,
                        Severity = error.Severity.GetValueFromDescription<FailureSeverityEnum>(),
                        Time = error.Time
                    };
                    tempList.Add(newError);
                }

                return tempList;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<GlobalResult> ClearErrorListAsync()
        {
            try
            {
                // The GlobalResult from clearing the list is passed back without being inspected.
                return await _errorsService.ClearErrorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<bool> ValidateAuthenticationKeyAsync()
        {
            try
            {
                // The boolean comes straight from the device helper. A false result and a thrown
                // SdkException are separate outcomes the caller must handle.
                return await _deviceService.ValidateAuthenticationKeyAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task StartApModeAsync()
        {
            try
            {
                // Starting and stopping AP mode return nothing, so success is signalled only by
                // the absence of an exception.
                await _wifiService.StartApModeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task StopApModeAsync()
        {
            try
            {
                await _wifiService.StopApModeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task ResetSettingsAndGoToApModeAsync()
        {
            try
            {
                // Only one request is made here, the helper's ResetSettingsAsync. StartApModeAsync
                // is not called from this method.
                await _wifiService.ResetSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<GlobalResult> DeviceFactoryResetAsync()
        {
            try
            {
                return await _globalService.FactoryResetAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<WifiConfiguration> GetWifiConfigurationAsync()
        {
            try
            {
                // Keeps only IP, MAC, SSID and Status from the client status. Ping and signal
                // fields are dropped, unlike in GetClientModeInformationAsync.
                var result = await _wifiService.GetClientModeStatusInformationAsync();
                return new WifiConfiguration
                {
                    IpAddress = result.Ip,
                    MacAddress = result.Mac,
                    NetworkName = result.Ssid,
                    Status = result.Status.GetValueFromDescription<WifiStateEnum>(),
                };
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
            catch (Exception)
            {
                // The ApiException clause comes first, so HTTP errors from the device keep their
                // real status code. Only other exception types reach this clause, and they are all
                // reported as ServiceUnavailable with the reason Unknown exception, so their
                // original details are lost.
                throw new SdkException<string>(new HttpRequestMessage(), HttpMethod.Get, HttpStatusCode.ServiceUnavailable, "Unknown exception");
            }
        }

        public async Task SetDeviceNameAsync(string deviceName)
        {
            try
            {
                // Each setter sends a request with just its own field assigned and an empty unit,
                // so a name change carries no icon, address or legislation country.
                var request = new GlobalConstellationRequest
                {
                    DeviceName = new UnitValue { Unit = string.Empty, Value = deviceName },
                };
                await _constellationService.SetGlobalConstellationSettingsAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task SetDeviceIconAsync(string deviceIcon)
        {
            try
            {
                // Same single-field pattern as the name setter, with the icon text as the value.
                var request = new GlobalConstellationRequest
                {
                    Icon = new UnitValue { Unit = string.Empty, Value = deviceIcon },
                };
                await _constellationService.SetGlobalConstellationSettingsAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task SetLegislationCountryCodeAsync(string countryCode)
        {
            try
            {
                // The country code is sent exactly as given, with no validation or case
                // normalisation here.
                var request = new GlobalConstellationRequest
                {
                    LegislationCountry = new UnitValue { Unit = string.Empty, Value = countryCode },
                };
                await _constellationService.SetGlobalConstellationSettingsAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<string> GetLegislationCountryCodeAsync()
        {
            try
            {
                // The helper's string is returned unchanged.
                return await _constellationService.GetLegislationCountryCodeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<List<SensorInfoResponse>> GetSensorInfoAsync()
        {
            // Flattens typed sensor responses into SensorInfoResponse records that share one
            // shape: name, type, active flag, and a map from parameter name to a (Unit, Value)
            // pair. The list is declared outside the try so it can be returned after it.
            var sensorList = new List<SensorInfoResponse>();
            try
            {
                var sensorResponse = await _constellationService.GetSensorListAsync();

                // A null response is raised as a NullReferenceException, which is not an
                // ApiException, so it leaves the method unwrapped rather than as an SdkException.
                if (sensorResponse == null)
                {
                    throw new NullReferenceException("The device returned a null response for sensors.");
                }

                foreach (var sensor in sensorResponse.Values)
                {
                    // The type string selects the cast. Each cast succeeds only if the object for
                    // that string is of the matching class, otherwise an InvalidCastException
                    // escapes unwrapped. Sensors whose type matches no case are skipped without
                    // error.
                    switch (sensor.SensorType)
                    {
                        case "temp":
                            // For temp, rh, co2, light and sound, the device's own type string is
                            // kept in SensorType. For avoc, press, dust and comfort_idx it is
                            // replaced by the description of a SensorType enum value.
                            var temperatureSensor = (ConstellationSensorTemperatureResponse)sensor;
                            var temperatureParameters = new Dictionary<string, (string Unit, string Value)>
                                                            {
                                                                {
                                                                    "temperature",
                                                                    (temperatureSensor.Parameter.Temperature.Unit,
                                                                    temperatureSensor.Parameter.Temperature.Value)
                                                                },
                                                            };

                            var sensorInfoResponseTemperature = new SensorInfoResponse
                            {
                                Active = temperatureSensor.Active,
                                SensorName = temperatureSensor.SensorName,
                                SensorType = temperatureSensor.SensorType,
                                Parameters = temperatureParameters,
                            };
                            sensorList.Add(sensorInfoResponseTemperature);
                            break;
                        case "rh":
                            var relativeHumiditySensor = (ConstellationSensorRelativeHumidityResponse)sensor;
                            var relativeHumidityParameters = new Dictionary<string, (string Unit, string Value)>
                                                                 {
                                                                     {
                                                                         "humidity",
                                                                         (relativeHumiditySensor.Parameter.Humidity
                                                                              .Unit, relativeHumiditySensor.Parameter.Humidity
                                                                              .Value)
                                                                     },
                                                                 };

                            var sensorInfoResponseRelativeHumidity = new SensorInfoResponse
                            {
                                Active = relativeHumiditySensor.Active,
                                SensorName = relativeHumiditySensor.SensorName,
                                SensorType = relativeHumiditySensor.SensorType,
                                Parameters = relativeHumidityParameters,
                            };
                            sensorList.Add(sensorInfoResponseRelativeHumidity);
                            break;
                        case "co2":
                            var co2Sensor = (ConstellationSensorCo2Response)sensor;
                            var co2Parameters = new Dictionary<string, (string Unit, string Value)>
                                                    {
                                                        {
                                                            "concentration",
                                                            (co2Sensor.Parameter.Co2.Unit,
                                                                 co2Sensor.Parameter.Co2.Value)
                                                        },
                                                    };

                            var sensorInfoResponseCo2 = new SensorInfoResponse
                            {
                                Active = co2Sensor.Active,
                                SensorName = co2Sensor.SensorName,
                                SensorType = co2Sensor.SensorType,
                                Parameters = co2Parameters,
                            };
                            sensorList.Add(sensorInfoResponseCo2);
                            break;
                        case "avoc":
                            var avocSensor = (ConstellationSensorAvocResponse)sensor;
                            // All four keys are always present. The null-conditional reads turn a
                            // missing parameter into a (null, null) pair instead of an exception,
                            // so consumers must allow null units and values.
                            var avocParameters = new Dictionary<string, (string Unit, string Value)>
                                                     {
                                                         {
                                                             "max_raw",
                                                             (avocSensor.Parameter.MaxRaw?.Unit,
                                                                  avocSensor.Parameter.MaxRaw?.Value)
                                                         },
                                                         {
                                                             "max_concentration",
                                                             (avocSensor.Parameter.MaxConcentration?.Unit,
                                                                  avocSensor.Parameter.MaxConcentration
                                                                      ?.Value)
                                                         },
                                                         {
                                                             "raw",
                                                             (avocSensor.Parameter.Raw?.Unit,
                                                                  avocSensor.Parameter.Raw?.Value)
                                                         },
                                                         {
                                                             "concentration",
                                                             (avocSensor.Parameter.Concentration?.Unit,
                                                                  avocSensor.Parameter.Concentration?.Value)
                                                         },
                                                     };

                            var sensorInfoResponseAvoc = new SensorInfoResponse
                            {
                                Active = avocSensor.Active,
                                SensorName = avocSensor.SensorName,
                                SensorType = SensorType.Voc.GetDescription(),
                                Parameters = avocParameters,
                            };
                            sensorList.Add(sensorInfoResponseAvoc);
                            break;
                        case "press":
                            var pressureSensor = (ConstellationSensorPressureResponse)sensor;
                            var pressureParameters = new Dictionary<string, (string Unit, string Value)>
                                                         {
                                                             {
                                                                 "pressure",
                                                                 (pressureSensor.Parameter.Pressure.Unit,
                                                                      pressureSensor.Parameter.Pressure.Value)
                                                             },
                                                         };

                            var sensorInfoResponsePressure = new SensorInfoResponse
                            {
                                Active = pressureSensor.Active,
                                SensorName = pressureSensor.SensorName,
                                SensorType = SensorType.Pressure.GetDescription(),
                                Parameters = pressureParameters,
                            };
                            sensorList.Add(sensorInfoResponsePressure);
                            break;
                        case "light":
                            var lightSensor = (ConstellationSensorLightResponse)sensor;
                            var lightParameters = new Dictionary<string, (string Unit, string Value)>
                                                      {
                                                          {
                                                              "lux",
                                                              (lightSensor.Parameter.Lux.Unit,
                                                                   lightSensor.Parameter.Lux.Value)
                                                          },
                                                      };

                            var sensorInfoResponseLight = new SensorInfoResponse
                            {
                                Active = lightSensor.Active,
                                SensorName = lightSensor.SensorName,
                                SensorType = lightSensor.SensorType,
                                Parameters = lightParameters,
                            };
                            sensorList.Add(sensorInfoResponseLight);
                            break;
                        case "sound":
                            var noiseSensor = (ConstellationSensorNoiseResponse)sensor;
                            // Maximum and minimum may be missing, in which case they yield (null,
                            // null). Level is read directly and must be present.
                            var noiseParameters =
                                new Dictionary<string, (string Unit, string Value)>
                                    {
                                        {
                                            "maximum", 
                                            (
                                                noiseSensor.Parameter.Maximum?.Unit,
                                                noiseSensor.Parameter.Maximum?.Value)
                                        },
                                        {
                                            "minimum", 
                                            (
                                                noiseSensor.Parameter.Minimum?.Unit,
                                                noiseSensor.Parameter.Minimum?.Value)
                                        },
                                        {
                                            "level", 
                                            (
                                                noiseSensor.Parameter.Level.Unit,
                                                noiseSensor.Parameter.Level.Value)
                                        },
                                    };

                            var sensorInfoResponseNoise = new SensorInfoResponse
                            {
                                Active = noiseSensor.Active,
                                SensorName = noiseSensor.SensorName,
                                SensorType = noiseSensor.SensorType,
                                Parameters = noiseParameters,
                            };
                            sensorList.Add(sensorInfoResponseNoise);
                            break;
                        case "dust":
                            var dustSensor = (ConstellationSensorDustResponse)sensor;
                            // One dust sensor becomes three entries, one per particle size, all
                            // sharing its Active flag. A device sensor named dust yields dust_1.0,
                            // dust_2.5 and dust_10, each with a single parameter.
                            var dust1Parameters = new Dictionary<string, (string Unit, string Value)>
                                                      {
                                                          {
                                                              "pm1_0",
                                                              (dustSensor.Parameter.Pm1_0.Unit,
                                                                   dustSensor.Parameter.Pm1_0.Value)
                                                          },
                                                      };

                            var sensorInfoResponseDust1 = new SensorInfoResponse
                            {
                                Active = dustSensor.Active,
                                SensorName = $"{dustSensor.SensorName}_1.0",
                                SensorType = SensorType.DustMass1_0.GetDescription(),
                                Parameters = dust1Parameters,
                            };
                            sensorList.Add(sensorInfoResponseDust1);

                            var dust2Parameters = new Dictionary<string, (string Unit, string Value)>
                                                      {
                                                          {
                                                              "pm2_5",
                                                              (dustSensor.Parameter.Pm2_5.Unit,
                                                                   dustSensor.Parameter.Pm2_5.Value)
                                                          },
                                                      };

                            var sensorInfoResponseDust2 = new SensorInfoResponse
                            {
                                Active = dustSensor.Active,
                                SensorName = $"{dustSensor.SensorName}_2.5",
                                SensorType = SensorType.DustMass2_5.GetDescription(),
                                Parameters = dust2Parameters,
                            };
                            sensorList.Add(sensorInfoResponseDust2);

                            var dust10Parameters = new Dictionary<string, (string Unit, string Value)>
                                                       {
                                                           {
                                                               "pm10",
                                                               (dustSensor.Parameter.Pm10.Unit,
                                                                    dustSensor.Parameter.Pm10.Value)
                                                           },
                                                       };

                            var sensorInfoResponseDust10 = new SensorInfoResponse
                            {
                                Active = dustSensor.Active,
                                SensorName = $"{dustSensor.SensorName}_10",
                                SensorType = SensorType.DustMass10.GetDescription(),
                                Parameters = dust10Parameters,
                            };
                            sensorList.Add(sensorInfoResponseDust10);
                            break;
                        case "comfort_idx":
                            var comfortIndexSensor = (ConstellationSensorComfortIndexResponse)sensor;
                            // Eight sub-indices are copied, all read without null checks, so each
                            // must be present. Apart from general, each key matches a type string
                            // in the switch. The sound key is filled from the Noise property.
                            var comfortIndexParameters = new Dictionary<string, (string Unit, string Value)>
                                                             {
                                                                 {
                                                                     "general",
                                                                     (comfortIndexSensor.Parameter.General.Unit, 
                                                                         comfortIndexSensor.Parameter.General.Value)
                                                                 },
                                                                 {
                                                                     "co2",
                                                                     (comfortIndexSensor.Parameter.Co2.Unit,
                                                                         comfortIndexSensor.Parameter.Co2.Value)
                                                                 },
                                                                 {
                                                                     "dust",
                                                                     (comfortIndexSensor.Parameter.Dust.Unit,
                                                                         comfortIndexSensor.Parameter.Dust.Value)
                                                                 },
                                                                 {
                                                                     "light",
                                                                     (comfortIndexSensor.Parameter.Light.Unit,
                                                                         comfortIndexSensor.Parameter.Light.Value)
                                                                 },
                                                                 {
                                                                     "sound",
                                                                     (comfortIndexSensor.Parameter.Noise.Unit,
                                                                         comfortIndexSensor.Parameter.Noise.Value)
                                                                 },
                                                                 {
                                                                     "rh",
                                                                     (comfortIndexSensor.Parameter
                                                                         .RelativeHumidity.Unit,
                                                                         comfortIndexSensor.Parameter
                                                                         .RelativeHumidity.Value)
                                                                 },
                                                                 {
                                                                     "avoc",
                                                                     (comfortIndexSensor.Parameter.Avoc.Unit,
                                                                         comfortIndexSensor.Parameter.Avoc.Value)
                                                                 },
                                                                 {
                                                                     "temp",
                                                                     (comfortIndexSensor.Parameter.Temperature.Unit,
                                                                         comfortIndexSensor.Parameter.Temperature.Value)
                                                                 },
                                                             };

                            var sensorInfoResponseComfortIndex = new SensorInfoResponse
                            {
                                Active = comfortIndexSensor.Active,
                                SensorName = comfortIndexSensor.SensorName,
                                SensorType = SensorType.ComfortIndex.GetDescription(),
                                Parameters = comfortIndexParameters,
                            };
                            sensorList.Add(sensorInfoResponseComfortIndex);
                            break;
                    }
                }
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }

            // Reached only when no exception escaped. The list holds one entry per recognised
            // sensor and three for each dust sensor.
            return sensorList;
        }

        public async Task<List<SensorInfoResponse>> GetLiveDataAsync()
        {
            try
            {
                // Unlike GetSensorInfoAsync, the helper already returns SensorInfoResponse
                // records, so no mapping happens here.
                return await _constellationService.GetLiveDataAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<Version> GetFirmwareVersion()
        {
            try
            {
                // The helper's Version is returned as is; only an ApiException from the call is
                // translated.
                return await _constellationService.GetFirmwareVersion();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task UpdateSoftwareAsync()
        {
            try
            {
                // Only the update request is sent. Nothing here waits for or checks the update
                // itself once the request returns.
                await _globalService.UpdateSoftwareAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        public async Task<HttpResponseMessage> PingDeviceAsync()
        {
            try
            {
                 // The HttpResponseMessage is handed to the caller unchanged, so checking its
                 // status and disposing it are left to the caller. A non-success status becomes an
                 // SdkException only if the helper raises it as an ApiException.
                 return await _deviceService.PingDeviceAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
