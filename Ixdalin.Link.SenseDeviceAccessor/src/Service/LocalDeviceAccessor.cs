/*
 * Wraps a Sense ventilation device reached over the local network and turns its SDK calls into
 * Result values. The constructor builds a discovery service and a device service from the
 * configured IP address and an API key read once from the distributed cache. AuthorizeSenseDevice
 * obtains a new key and stores it under the same cache name, where
 * GetDeviceInformationForLinkUserToDevice reads it back. The other methods read Wi-Fi networks,
 * device details and settings, push home Wi-Fi credentials, or rename the device. Most methods log
 * exceptions and return a failed Result, but the Wi-Fi list lookup logs and rethrows.
 */
using System.Security.Claims;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Configurations;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

namespace Ixdalin.Link.SenseDeviceAccessor.Service;

public class LocalDeviceAccessor : ILocalDeviceAccessor
{
    private readonly ILogger<LocalDeviceAccessor> _logger;
    private readonly IDiscoveryService _discoveryServiceService;
    private readonly ISenseDeviceService _senseService;
    private readonly IDistributedCache _cache;
    private readonly SenseDeviceServiceSettings _settings;
    private readonly IHttpClientFactory _clientFactory;

    public LocalDeviceAccessor(
        ILogger<LocalDeviceAccessor> logger,
        IHttpClientFactory clientFactory,
        IDistributedCache cache,
        IOptions<SenseDeviceServiceSettings> settings)
    {
        _cache = cache;
        _logger = logger;
        _settings = settings.Value;
        _clientFactory = clientFactory;

        // The cache is read synchronously here, and GetString yields null when no key is stored
        // yet, so a device that was never authorized gets a connection with no key.
        var connectionInfo =
            new SecuredLocalConnectionInfo(_settings.DeviceIpAddress, _cache.GetString(_settings.DeviceApiKeyName));

        _discoveryServiceService = clientFactory.CreateDiscoveryServiceFor(connectionInfo);
        _senseService = clientFactory.CreateSenseServiceFor(connectionInfo);
    }

    public async Task<Result<string>> AuthorizeSenseDevice(CancellationToken cancellationToken)
    {
        try
        {
            // The result may be null as well as unauthenticated; either case ends in the
            // "Authorization failed" result.
            var result = await _discoveryServiceService.KnockUntilSuccessOrTimeOutAsync(cancellationToken);

            if (result != null && result.Authenticated)
            {
                // A MaxValue absolute expiration keeps the key with no time-based expiry. Because
                // the services were built in the constructor, they still hold the key read at that
                // point.
                await _cache.SetStringAsync(_settings.DeviceApiKeyName,
                    result.ApiKey,
                    new DistributedCacheEntryOptions { AbsoluteExpiration = DateTimeOffset.MaxValue });

                return Result.Ok(result.ApiKey);
            }

            return Result.Fail<string>("Authorization failed");
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            return Result.Fail<string>(exception.Message);
        }
    }

    public async Task<Result<List<WifiModel>>> GetSenseDeviceWiFiNetworks(CancellationToken cancellationToken)
    {
        try
        {
            // The timeout is in milliseconds, so the list must arrive within 15 seconds.
            var entityFoundTimeout = 15000;
            Task<List<WifiModel>> onboardingInformation = _senseService.GetDeviceWifiListAsync(cancellationToken);

            // The SDK call races a delay. If the delay finishes first, or the token cancels the
            // delay, WhenAny returns the delay task and the method throws the "Timeout" exception
            // below.
            if (await Task.WhenAny(onboardingInformation, Task.Delay(entityFoundTimeout, cancellationToken)) ==
                onboardingInformation)
            {
                return Result.Ok((await onboardingInformation).ToList());
            }

            throw new Exception("Timeout");
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            // Unlike the other methods, failures here reach the caller as exceptions after
            // logging, never as a failed Result.
            throw;
        }
    }

    public async Task<Result<LinkUserToDeviceDto>> GetDeviceInformationForLinkUserToDevice()
    {
        try
        {
            // The client-mode and installation reads sit outside the inner try, so their failures
            // go to the outer catch; settings failures go to the inner catch, and both return a
            // failed Result with the exception message.
            var clientModeInformation = await _senseService.GetClientModeInformationAsync();

            var senseInstallationDetailsAsync = await _senseService.GetInstallationDetailsAsync();

            // The API key comes from the cache at call time, not from the connection the services
            // use.
            var result = new LinkUserToDeviceDto
            {
                DeviceApiKey = _cache.GetString(_settings.DeviceApiKeyName),
                IpAddress = clientModeInformation.Ip,
                MacAddress = clientModeInformation.Mac,
                ProductFamily = DeviceConstants.SenseDeviceFamily,
                WarrantyNumber = senseInstallationDetailsAsync.WarrantyNumber,
                SerialNumber = senseInstallationDetailsAsync.SerialNumber
            };

            var config = new DeviceConfigurationDto();

            try
            {
                var ledSettings = await _senseService.GetLedFeedbackSettingsAsync();
                var sensors = await _senseService.GetComfortIndexSettingsAsync();
                var manualDecision = await _senseService.GetManualDecisionSettingsAsync();

                config.Name = await _senseService.GetDeviceNameAsync();

                if (sensors != null && sensors.PreferredSensors != null)
                {
                    // When every preferred sensor has weight 1 the device counts as using the full
                    // comfort index. An empty sensor list also passes All and lands here.
                    if (sensors.PreferredSensors.All(x => x.Weight == 1))
                    {
                        config.SensorType = "ComfortIndex";
                        config.Temperature = config.H2o = config.Voc = config.Co2 = config.Lux = config.Noise = true;
                    }
                    else
                    {
                        // Exactly one sensor with weight 1, and that one CO2, gives OnlyCO2; for
                        // example CO2 at weight 1 and VOC at 0.5 qualifies, while CO2 and VOC both
                        // at 1 do not.
                        if (sensors.PreferredSensors.Any(x => x.Sensor == SensorType.Co2 && x.Weight == 1) &&
                            sensors.PreferredSensors.Count(x => x.Weight == 1) == 1)
                        {
                            config.SensorType = "OnlyCO2";
                            config.Co2 = true;
                        }
                        else
                        {
                            // Each flag is true only for a sensor listed with weight exactly 1, so
                            // sensors at any other weight read as unselected.
                            config.SensorType = "SelectedSensors";
                            config.Temperature = sensors.PreferredSensors.Any(x =>
                                x.Sensor == SensorType.Temperature && x.Weight == 1);
                            config.H2o =
                                sensors.PreferredSensors.Any(x => x.Sensor == SensorType.H2o && x.Weight == 1);
                            config.Voc = sensors.PreferredSensors.Any(x => x.Sensor == SensorType.Voc && x.Weight == 1);
                            config.Co2 = sensors.PreferredSensors.Any(x => x.Sensor == SensorType.Co2 && x.Weight == 1);
                            config.Lux = sensors.PreferredSensors.Any(x =>
                                x.Sensor == SensorType.Lux && x.Weight == 1);
                            config.Noise = sensors.PreferredSensors.Any(x =>
                                x.Sensor == SensorType.Noise && x.Weight == 1);
                        }
                    }
                }

                if (manualDecision != null && manualDecision.Limits != null)
                {
                    // Only the first CO2 limit is used; its low and high values become the start
                    // and end of the threshold range as strings.
                    var limit = manualDecision.Limits.FirstOrDefault(x => x.Sensor == SensorType.Co2);
                    if (limit != null)
                    {
                        config.CO2ThresholdsStart = limit.Low.ToString();
                        config.CO2ThresholdsEnd = limit.High.ToString();
                    }
                }

                // Brightness is copied only when the LED ring section is present; otherwise the
                // intensity stays at the DTO's default.
                if (ledSettings != null && ledSettings.LedRing != null)
                {
                    config.LedIntensity = ledSettings.LedRing.Brightness.ToString();
                }

                if (ledSettings != null && ledSettings.DisplayTime != null)
                {
                    // Disabled display time maps to AlwaysOff, enabled with time 0 maps to
                    // AlwaysOn, and both report an interval of "5". Any other time, such as 30,
                    // gives type "Every" with interval "30".
                    if (ledSettings.DisplayTime.Enable == false)
                    {
                        config.LedIntervalType = "AlwaysOff";
                        config.LedIntervalEvery = "5";
                    }
                    else if (ledSettings.DisplayTime.Enable && ledSettings.DisplayTime.Time == 0)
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
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, exception.Message);
                return Result.Fail<LinkUserToDeviceDto>(exception.Message);
            }

            result.Configuration = config;
            return Result.Ok(result);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            return Result.Fail<LinkUserToDeviceDto>(exception.Message);
        }
    }

    public async Task<Result> LinkDeviceToHomeWifi(string ssid, string? password, string? username,
        WifiSecurityEnum wifiSecurity,
        CancellationToken cancellationToken)
    {
        try
        {
            // Only the first character of the username is logged and the password is masked.
            _logger.LogWarning(
                $"Linking the device to Wifi: '{ssid}' u:'{username?.FirstOrDefault()}' p:'***'  type: '{wifiSecurity}'");
            var result = await _senseService.LinkDeviceToHomeWifiAsync(cancellationToken,
                ssid,
                password,
                wifiSecurity,
                WifiSecurityEnum.Wpa2Enterprise == wifiSecurity ? username : "",
                seconds: 60);

            if (result.Status == WifiStateEnum.Connected)
            {
                _logger.LogWarning($"Linking the device to Wifi: '{ssid}' succeed");

                // A failed software update is logged but does not turn the successful Wi-Fi link
                // into a failure.
                try
                {
                    await _senseService.UpdateSoftwareAsync();
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, exception.Message);
                }


                return Result.Ok();
            }

            // Any status other than Connected is logged, and its name becomes the failure message.
            _logger.LogError(result.Status.ToString());
            return Result.Fail(result.Status.ToString());
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            return Result.Fail(exception.Message);
        }
    }

    public async Task<Result<string>> SetSenseDeviceName(string deviceName)
    {
        try
        {
            await _senseService.SetDeviceNameAsync(deviceName);
            // The returned name is the argument as given, not a value read back from the device.
            return Result.Ok(deviceName);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, exception.Message);
            return Result.Fail<string>(exception.Message);
        }
    }
}
