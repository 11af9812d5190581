/*
 * Lists, joins and inspects Wi-Fi networks and the Sense devices reachable through them, using a
 * native WLAN interface, the Windows network list and HTTP. A scan feeds GetAvailableNetworks, and
 * GetSenseNetworks filters that SSID list by the configured device signature and derives a
 * warranty number from each match. ConnectToSenseDevice and ConnectToWiFiNetwork each write a WLAN
 * profile, subscribe to the interface's connection notifications and block for up to ten seconds
 * waiting for a matching success. Once on a network, GetSenseDevicesOnNetwork discovers devices
 * and queries each one's settings in parallel. The injected WLAN interface, options and HTTP
 * client factory are shared by all methods, and most failures come back as Result values instead
 * of exceptions.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.WindowsAPICodePack.Net;
using Polly;
using Prism.Events;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Text;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.NetworkAccessor.Contracts.Models;
using Ixdalin.Link.NetworkAccessor.Infrastructure.Configuration;
using Ixdalin.Link.NetworkAccessor.Infrastructure.Logger;
using Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.Wlan;
using Ixdalin.Link.NetworkAccessor.Infrastructure.ManagedWifi.WlanClient;
using Ixdalin.Link.Utilities.Extensions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models.RedundantModel;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Utility.DeviceSearch.Services;
using Ixdalin.Link.Utilities;
using Ixdalin.Link.Utilities.Entities;
using IxdalinILogger = Ixdalin.Mobile.Sdk.Core.Logging.ILogger;

namespace Ixdalin.Link.NetworkAccessor.Service;

/// <summary>
/// Implements INetworkAccessor over a single WLAN interface supplied by the caller; every Wi-Fi
/// operation here acts on that one adapter.
/// </summary>
public class NetworkAccessor: INetworkAccessor
{
    #region Constructors


    private readonly WlanInterface _wLanInterface;
    private readonly IOptions<SenseDeviceConfiguration> _options;
    private readonly IDeviceSearchService _deviceSearchService;
    private readonly ILogger<NetworkAccessor> _logger;
    private readonly IxdalinILogger _traceLogger;
    private readonly IHttpClientFactory _clientFactory;

    /// <summary>
    /// The device search service is built here rather than injected, with its own private event
    /// aggregator and a proxy around the injected logger, so each accessor instance owns a separate
    /// search service.
    /// </summary>
    public NetworkAccessor(IOptions<SenseDeviceConfiguration> options, IHttpClientFactory clientFactory, WlanInterface wLanInterface, ILogger<NetworkAccessor> logger, IxdalinILogger traceLogger)
    {
        IEventAggregator _events = new EventAggregator();
        _traceLogger = traceLogger;
        _deviceSearchService = new DeviceSearchService(_events, new TraceLoggerProxy(logger));
        _clientFactory = clientFactory;
        _options = options;
        _logger = logger;
        _wLanInterface = wLanInterface;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Always returns Ok; when nothing connected is found, the name stays "Unidentified network"
    /// and the other two fields stay empty.
    /// </summary>
    public Result<NetworkInfo> GetCurrentNetworkName()
    {
        var networkInfo = new NetworkInfo
        {
            Name = "Unidentified network",
            Description = "",
            Type = ""
        };

        // A connected WLAN interface takes precedence, and its profile name is reported in place
        // of an SSID.
        if (_wLanInterface is not null && _wLanInterface.InterfaceState == WlanInterfaceState.Connected)
        {
            networkInfo.Name = _wLanInterface.CurrentConnection.profileName;
            networkInfo.Description = _wLanInterface.NetworkInterface.Description;
            networkInfo.Type = _wLanInterface.NetworkInterface.Name;
        }
        else
        {
            // Without a connected WLAN interface, the Windows Network List Manager is asked for
            // networks at the connected level, which can include wired ones.
            var networkStatuses = NetworkListManager.GetNetworks(NetworkConnectivityLevels.Connected);
            if (networkStatuses is not null && networkStatuses.Count() > 0)
            {
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                // Prefers a network with a real description and falls back to the first one when
                // every entry is unidentified.
                var networkStatus = networkStatuses.FirstOrDefault(x => x.Description != "Unidentified network") ?? networkStatuses.First();
                var connection = networkStatus.Connections.FirstOrDefault();
                // Adapter Ids are GUID strings, so they are parsed and compared with the
                // connection's AdapterId to find the adapter that carries this network.
                var networkInterface = networkInterfaces.FirstOrDefault(x => Guid.Parse(x.Id) == connection.AdapterId);
                networkInfo.Name = networkStatus?.Description;
                networkInfo.Description = networkInterface.Description;
                // For this fallback path, Type holds the adapter's interface type, such as
                // Ethernet or Wireless80211; on the WLAN path it holds the adapter name.
                networkInfo.Type = networkInterface.NetworkInterfaceType.ToString();
            }
        }
        return Result.Ok(networkInfo);
    }

    /// <summary>
    /// Probes the data service and the update package URL in sequence, each with a three-second
    /// timeout and no redirect following; a timeout, a failure status or an unreachable host raises
    /// an exception that becomes a failed Result carrying its message.
    /// </summary>
    public async Task<Result> CheckForNetworkPrerequisites()
    {
        try
        {
            var dataServiceRequest = (HttpWebRequest)WebRequest.Create(_options.Value.DataServiceUrl);
            dataServiceRequest.Timeout = 3000;
            dataServiceRequest.AllowAutoRedirect = false;
            // HEAD asks only for the headers, so reachability is checked without downloading a
            // body.
            dataServiceRequest.Method = "HEAD";
            await dataServiceRequest.GetResponseAsync();

            // Reached only if the first probe succeeded, so a failure message always belongs to
            // the first request that failed.
            var updatePackageRequest = (HttpWebRequest)WebRequest.Create(_options.Value.UpdatePackageUrl);
            updatePackageRequest.Timeout = 3000;
            updatePackageRequest.AllowAutoRedirect = false;
            updatePackageRequest.Method = "GET";
            await updatePackageRequest.GetResponseAsync();

            return Result.Ok();
        }
        catch (Exception exception)
        {
            return Result.Fail(exception.Message);
        }
    }

    public async Task<Result<List<string>>> GetAvailableNetworks()
    {
        try
        {
            // Scan asks the adapter for a fresh scan before its network list is read.
            _wLanInterface.Scan();//let the system scan first
            var temporalAvailableNetworkList = await _wLanInterface.GetNetworks();
            
            var availableNetworkList =
                   temporalAvailableNetworkList
                   .Select(network =>
                   {
                       // The same SSID can be reported more than once, for example when several
                       // access points broadcast it, so names are de-duplicated after decoding.
                       return GetStringForSSID(network.dot11Ssid);
                   })
                   .Distinct()
                   .ToList();

            
            return Result.Ok(availableNetworkList);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            return Result.Fail<List<string>>(ex.Message);
        }
    }

    /// <summary>
    /// Joins an open network by SSID; when a profile with that exact name already exists it is
    /// reused as is, otherwise an open profile is written for all users.
    /// </summary>
    public async Task<Result> ConnectToSenseDevice(string ssid, CancellationToken cancellationToken)
    {
        // The hex form of the SSID goes into the profile XML next to the XML-escaped plain name.
        var hexadecimalSsid = StringToHex(ssid);

        var tcs = new TaskCompletionSource<Result>();

        // SecurityElement.Escape replaces XML special characters such as & and < so that the SSID
        // cannot break the profile XML.
        var profile = string.Format(NetworkProfiles.Open, SecurityElement.Escape(ssid), hexadecimalSsid);
        try
        {
            if (!_wLanInterface.GetProfiles().Any(x => x.profileName == ssid))
            {
                _wLanInterface.SetProfile(WlanProfileFlags.AllUser, profile, true);
            }

            WlanInterface.WlanConnectionNotificationEventHandler connectionNotification = (notifyDat, connNotifyData) =>
            {
                // Only notification code 10 with a success reason is treated as a completed
                // connection.
                if (notifyDat.notificationCode == 10 && connNotifyData.wlanReasonCode == WlanReasonCode.Success)
                {
                    // The state and profile name are checked again so that a success notification
                    // for some other profile does not complete this call.
                    if (_wLanInterface.InterfaceState.ToString() == "Connected" && _wLanInterface.CurrentConnection.profileName == ssid)
                    {
                        // TrySetResult ignores later notifications once the first match has
                        // completed the task.
                        tcs.TrySetResult(Result.Ok());
                    }
                }
            };

            _wLanInterface.WlanConnectionNotification += connectionNotification;

            _wLanInterface.Connect(WlanConnectionMode.Profile, Dot11BssType.Any, ssid);

            //Let the wlanNotificationHandler do it´s thing
            var isSuccessful = tcs.Task.Wait(10000, cancellationToken);
            // Unsubscribes so that this handler does not outlive the call and hold on to its
            // completion source.
            _wLanInterface.WlanConnectionNotification -= connectionNotification;
            
            if (isSuccessful)
            {
                return await tcs.Task;
            }
            
            // Reached when no matching notification arrived within 10 seconds, even if the
            // connection succeeds later.
            return Result.Fail("Timeout");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            return Result.Fail(ex.Message);
        }
    }

    /// <summary>
    /// Unlike ConnectToSenseDevice, this always overwrites the profile, so changed credentials or a
    /// different security type take effect.
    /// </summary>
    public async Task<Result> ConnectToWiFiNetwork(string ssid, string username, string password, WifiSecurityEnum wifiSecurity, CancellationToken cancellationToken)
    {
        // BitConverter yields two digits per byte with dashes, for example "AB" gives "41-42",
        // which the next line turns into "4142".
        string hexadecimalSsid = BitConverter.ToString(Encoding.Default.GetBytes(ssid));
        hexadecimalSsid = hexadecimalSsid.Replace("-", "");

        var tcs = new TaskCompletionSource<Result>();

        try
        {
            // WPA-EAP uses an enterprise profile, with the username and password stored separately
            // as EAP user data for all users. An open network uses the open profile, without the
            // password; all other security types use the PSK profile, which embeds the password.
            if (wifiSecurity == WifiSecurityEnum.Wpa2Enterprise)
            {
                // The credentials are XML-escaped separately, because they are stored as EAP user
                // data rather than inside the profile.
                var wpa2EnterpriseProfile = string.Format(NetworkProfiles.Wpa2EnterpriseUserData, SecurityElement.Escape(username), SecurityElement.Escape(password));

                var profile = string.Format(NetworkProfiles.Wpa2Enterprise, SecurityElement.Escape(ssid), hexadecimalSsid);

                _wLanInterface.SetProfile(WlanProfileFlags.AllUser, profile, true);
                // The EAP user data is looked up by profile name, so it must follow SetProfile,
                // which creates the profile named after the SSID.
                _wLanInterface.SetProfileEapXmlUserData(SetEapUserDataMode.WlanSetEaphostDataAllUsers, ssid, wpa2EnterpriseProfile, true);
            }
            else
            {
                // For the open profile the password is ignored, and every security type other than
                // Open and Wpa2Enterprise falls through to the PSK template.
                var profile = wifiSecurity == WifiSecurityEnum.Open
                    ? string.Format(NetworkProfiles.Open, SecurityElement.Escape(ssid), hexadecimalSsid)
                    : string.Format(NetworkProfiles.Wpa2Psk, SecurityElement.Escape(ssid), hexadecimalSsid, SecurityElement.Escape(password));

                _wLanInterface.SetProfile(WlanProfileFlags.AllUser, profile, true);
            }


            WlanInterface.WlanConnectionNotificationEventHandler connectionNotification = (notifyDat, connNotifyData) =>
            {
                // Same completion rule as in ConnectToSenseDevice: code 10 with a success reason,
                // then a check of state and profile name.
                if (notifyDat.notificationCode == 10 && connNotifyData.wlanReasonCode == WlanReasonCode.Success)
                {
                    if (_wLanInterface.InterfaceState.ToString() == "Connected" && _wLanInterface.CurrentConnection.profileName == ssid)
                    {
                        tcs.TrySetResult(Result.Ok());
                    }
                }
            };

            _wLanInterface.WlanConnectionNotification += connectionNotification;

            _wLanInterface.Connect(WlanConnectionMode.Profile, Dot11BssType.Any, ssid);

            //Let the wlanNotificationHandler do it´s thing
            var isSuccessful = tcs.Task.Wait(10000, cancellationToken);
            _wLanInterface.WlanConnectionNotification -= connectionNotification;

            if (isSuccessful)
            {
                return await tcs.Task;
            }
            
            return Result.Fail("Timeout");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            return Result.Fail(ex.Message);
        }
    }
    
    #endregion


    #region Private and Static

    /// <summary>
    /// Decodes only the first SSIDLength bytes of the fixed-size buffer as ASCII, so any byte above
    /// 127, as in UTF-8 names, comes out as '?'.
    /// </summary>
    private static string GetStringForSSID(Dot11Ssid ssid)
    {
        return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
    }

    /// <summary>
    /// Builds on GetAvailableNetworks and passes on its error; the name match against
    /// DeviceNetworkSignature ignores case.
    /// </summary>
    public async Task<Result<List<SenseNetworkDto>>> GetSenseNetworks()
    {
        var result = new List<SenseNetworkDto>();
        var networkListResult = await GetAvailableNetworks();
        if (networkListResult.IsFailure)
        {
            return Result.Fail<List<SenseNetworkDto>>(networkListResult.Error);
        }
        var senseNetworkList = networkListResult.Value
                                    .Where(x => x.ToLower().Contains(_options.Value.DeviceNetworkSignature.ToLower()))
                                    .ToList();

        foreach (var network in senseNetworkList)
        {
            result.Add(new SenseNetworkDto()
            {
                NetworkName = network,
                WarrantyNumber = network.ToLower().Replace(_options.Value.DeviceNetworkSignature.ToLower(), "").Replace("_", "").ToUpper()
            });
        }

        return Result.Ok(result);
    }


    /// <summary>
    /// Discovers devices, drops those without a usable address and those whose serial is in
    /// excludeSerials, then reads the settings of each remaining device concurrently and returns
    /// one DeviceDto per device in discovery order.
    /// </summary>
    public async Task<Result<List<DeviceDto>>> GetSenseDevicesOnNetwork(List<string> excludeSerials)
    {
        try
        {
            var resultList = new List<DeviceDto>();
            var devices = await _deviceSearchService.SearchAsync(new List<string>{"SENSE"}, CancellationToken.None, true, 5);
            var resultTasks = new List<Task<DeviceDto>>();
            foreach (var device in devices)
            {
                if (!String.IsNullOrWhiteSpace(device.IpAddress) && device.IpAddress != "0.0.0.0" && !excludeSerials.Contains(device.SerialNumber))
                {
                    // One task per device, so a slow device does not delay the others;
                    // Task.WhenAll below collects the results.
                    resultTasks.Add(Task.Run(async () =>
                    {
                        string configStr = "";
                        string deviceName = "";
                        string sensorsStr = "";
                        string co2ThresholdsStr = "";
                        string ledIntensityStr = "";
                        string ledIntervalStr = "";
                        var config = new DeviceConfigurationDto();

                        // Any failure while querying or mapping is logged, and the device is still
                        // returned with whatever fields were filled before the failure.
                        try
                        {
                            var fallbackPolicy = Policy
                                   .Handle<Exception>()
                                   .WaitAndRetryAsync(
                                       5,
                                       retryAttempt => TimeSpan.FromMilliseconds(300) // constant wait time
                                   );
                            var timeoutPolicy = Policy.TimeoutAsync(TimeSpan.FromMilliseconds(800), Polly.Timeout.TimeoutStrategy.Pessimistic);
                            // Timeout is the inner policy, so each attempt is cut off after 800
                            // ms, and the outer policy retries up to five times with 300 ms
                            // between attempts.
                            var policyWrap = fallbackPolicy.WrapAsync(timeoutPolicy);

                            var senseService = _clientFactory.CreateSenseServiceFor(
                                            new SecuredLocalConnectionInfo(device.IpAddress, ""));

                            // The four requests start here, once, before the policy runs; the
                            // policy only governs the waiting on their combined task.
                            var ledSettingsTask = senseService.GetLedFeedbackSettingsAsync();
                            var sensorsTask = senseService.GetComfortIndexSettingsAsync();
                            var manualDecisionTask = senseService.GetManualDecisionSettingsAsync();
                            var deviceNameTask = senseService.GetDeviceNameAsync();

                            var tasks = new Task[] { ledSettingsTask, sensorsTask, manualDecisionTask, deviceNameTask };
                            await policyWrap.ExecuteAsync(async () =>
                            {
                                await Task.WhenAll(tasks);
                            });

                            // The tasks have already completed inside the policy, so these awaits
                            // only unwrap their results or rethrow their errors.
                            var ledSettings = await ledSettingsTask;
                            var sensors = await sensorsTask;
                            var manualDecision = await manualDecisionTask;
                            deviceName = await deviceNameTask;

                            config.Name = deviceName;

                            if (sensors != null && sensors.PreferredSensors != null)
                            {
                                // Comfort index means every preferred sensor has weight 1; an
                                // empty PreferredSensors list also passes All and is shown as
                                // comfort index.
                                if (sensors.PreferredSensors.All(x => x.Weight == 1))
                                {
                                    sensorsStr = "Comfort index";
                                    config.SensorType = "ComfortIndex";
                                    config.Temperature = config.H2o = config.Voc = config.Co2 = config.Lux = config.Noise = true;
                                }
                                else
                                {
                                    // CO2 only means exactly one sensor has weight 1 and that
                                    // sensor is CO2.
                                    if (sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Co2 && x.Weight == 1)
                                        && sensors.PreferredSensors.Count(x => x.Weight == 1) == 1)
                                    {
                                        sensorsStr = "CO2 only";
                                        config.SensorType = "OnlyCO2";
                                        config.Co2 = true;
                                    }
                                    else
                                    {
                                        config.SensorType = "SelectedSensors";
                                        config.Temperature = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Temperature && x.Weight == 1);
                                        config.H2o = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.H2o && x.Weight == 1);
                                        config.Voc = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Voc && x.Weight == 1);
                                        config.Co2 = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Co2 && x.Weight == 1);
                                        config.Lux = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Lux && x.Weight == 1);
                                        config.Noise = sensors.PreferredSensors.Any(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Noise && x.Weight == 1);
                                        // Each selected sensor adds a label and a trailing comma,
                                        // so Temperature and CO2 give "Temperature,CO2,".
                                        sensorsStr = (config.Temperature ? "Temperature," : "") +
                                                        (config.H2o ? "H2O," : "") +
                                                            (config.Voc ? "VOC," : "") +
                                                                (config.Co2 ? "CO2," : "") +
                                                                    (config.Lux ? "Illumination," : "") +
                                                                        (config.Noise ? "Sound," : "");
                                    }
                                }
                                // Continuing that example, the trailing comma is trimmed and the
                                // separators are spaced, giving "• Sensors: Temperature, CO2".
                                sensorsStr = "• Sensors: " + sensorsStr.TrimEnd(',').Replace(",", ", ");
                            }

                            if (manualDecision != null && manualDecision.Limits != null)
                            {
                                // Only the CO2 limits are reported; limits for other sensors are
                                // ignored.
                                var co2Limits = manualDecision.Limits.FirstOrDefault(x => x.Sensor == Mobile.Sdk.Core.Models.SensorType.Co2);
                                if (co2Limits != null)
                                {
                                    co2ThresholdsStr = $"• CO2 thresholds: {co2Limits.Low} ppm – {co2Limits.High} ppm";
                                    config.CO2ThresholdsStart = co2Limits.Low.ToString();
                                    config.CO2ThresholdsEnd = co2Limits.High.ToString();
                                }
                            }


                            if (ledSettings != null && ledSettings.LedRing != null)
                            {
                                ledIntensityStr = $"• LED intensity: {ledSettings.LedRing.Brightness}%";
                                config.LedIntensity = ledSettings.LedRing.Brightness.ToString();
                            }
                            if (ledSettings != null && ledSettings.DisplayTime != null)
                            {
                                // When display is disabled the interval is AlwaysOff, and
                                // LedIntervalEvery is still set to "5" so the field is never
                                // empty.
                                if (!ledSettings.DisplayTime.Enable)
                                {
                                    config.LedIntervalType = "AlwaysOff";
                                    config.LedIntervalEvery = "5";
                                }
                                else
                                {
                                    // An enabled display with Time 0 counts as always on, and any
                                    // other Time is an interval in minutes, so Time 10 gives "•
                                    // LED interval: 10 minutes".
                                    if (ledSettings.DisplayTime.Enable && ledSettings.DisplayTime.Time == 0)
                                    {
                                        config.LedIntervalType = "AlwaysOn";
                                        config.LedIntervalEvery = "5";
                                    }
                                    else
                                    {
                                        config.LedIntervalType = "Every";
                                        config.LedIntervalEvery = ledSettings.DisplayTime.Time.ToString();
                                    }
                                }

                                ledIntervalStr = "• LED interval: " + (config.LedIntervalType == "AlwaysOff" ? "Always off" :
                                                                        config.LedIntervalType == "AlwaysOn" ? "Always on" :
                                                                            ledSettings.DisplayTime.Time + " minutes");
                            }

                            // The four lines are joined with CRLF plus fixed indentation, so a
                            // section that was never filled leaves an empty line in the text.
                            configStr = $"{ledIntervalStr}\r\n                                    {ledIntensityStr}\r\n                                    {sensorsStr}\r\n                                    {co2ThresholdsStr}";

                            
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, ex.Message);
                        }

                        // IsOnline is always true because the device answered discovery; if the
                        // settings queries failed, Description and the configuration stay empty.
                        return new DeviceDto()
                        {
                            Description = deviceName,
                            DeviceType = device.DeviceType,
                            FirmwareVersion = device.FirmwareVersion,
                            IpAddress = device.IpAddress,
                            IsOnline = true,
                            MacAddress = device.MAC,
                            ProductFamily = DeviceConstants.SenseDevice,
                            SerialNumber = device.SerialNumber,
                            WarrantyNumber = device.WarrantyNumber,
                            ConfigurationStr = configStr,
                            Configuration = config
                        };
                    }));
                }
            }

            // Each per-device task catches its own errors, so one failing device does not fail the
            // whole result.
            var senseDevices = await Task.WhenAll(resultTasks);

            resultList.AddRange(senseDevices);

            return Result.Ok(resultList);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            return Result.Fail<List<DeviceDto>>(exception.Message);
        }
    }

    /// <summary>
    /// Writes the platform default encoding's bytes as base-16 digits without separators, so "AB"
    /// gives "4142"; the result is then upper-cased.
    /// </summary>
    private static string StringToHex(string str)
    {
        var sb = new StringBuilder();
        var bytes = Encoding.Default.GetBytes(str);
        for (var i = 0; i < bytes.Length; i++)
        {
            // Convert.ToString(byte, 16) writes no leading zero, so a byte below 16 adds a single
            // digit.
            sb.Append(Convert.ToString(bytes[i], 16));
        }

        return sb.ToString().ToUpper();
    }

    #endregion

}
