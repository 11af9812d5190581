/*
 * Wraps a single device's local HTTP API into Healthbox Go operations by building decision, device
 * and constellation sub-services from the same connection address and key. Most methods make one
 * or two sub-service calls and rethrow Refit.ApiException as SdkException<string> carrying the
 * request, HTTP method, status and reason. GetHealthboxGoInstallationDetailsAsync and both
 * stop-flow methods have no such wrapping, so their Refit exceptions reach the caller unchanged.
 * Some setters read current settings first and write derived values back: a new nominal keeps the
 * minimum's share of the nominal, and a new CO2 maximum also moves the minimum. Default nominals
 * fall back to a local cache when the device returns nothing or 404.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Services;

using AutoMapper;
using Core.Exceptions;
using Core.Models;
using Enums;
using Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Requests;
using Responses;
using Services;
using Services.Internal;
using System.Net;

public class HealthboxGoService : EspService, IHealthboxGoService
{
    /// <summary>
    /// Carries most calls: room settings, nominal and minimum flow, boost, silent, demand,
    /// profiles, sensor presets, breeze and stop-flow control.
    /// </summary>
    private readonly IHealthboxGoDecisionService _decisionService;
    private readonly IDeviceService _deviceService;
    /// <summary>
    /// Read for installation details and for the sensor list in IsCo2SensorConnectedAsync.
    /// </summary>
    private readonly IConstellationService _constellationService;
    /// <summary>
    /// Used only in SetCo2MaxValueAsync, to turn the demand settings read from the device into a
    /// request that can be written back.
    /// </summary>
    private readonly IMapper _mapper;
    /// <summary>
    /// Supplies the cached room-to-nominal table that GetDefaultNominalResponseAsync returns when
    /// the device has no usable answer.
    /// </summary>
    private readonly DefaultNominals _defaultNominals;

    /// <summary>
    /// Every sub-service gets the same factory, IP address and API key, so all calls in this class
    /// go to the one device in securedLocalConnectionInfo.
    /// </summary>
    internal HealthboxGoService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        : base(httpClientFactory, securedLocalConnectionInfo)
    {
        var config = new MapperConfiguration(mc => mc.AddProfile(new MappingProfile()));
        _mapper = config.CreateMapper();
        _decisionService = new HealthboxGoDecisionService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
        _deviceService = new DeviceService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
        _constellationService = new ConstellationService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
        _defaultNominals = new DefaultNominals();
    }

    #region V3 Methods

    public async Task<int> GetDefaultFlowRateAsync()
    {
        try
        {
            // The double from the device is cast to int, which truncates toward zero: a nominal of
            // 52.9 comes back as 52. GetNominalFlowRateAsync below returns the same value
            // untruncated.
            return (int)await _decisionService.GetNominalFlowRateAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetBoostSettingsAsync(BoostRequest boostRequest)
    {
        try
        {
            await _decisionService.SetBoostSettingsAsync(boostRequest);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// Sends absNominal, then a new minimum that keeps the current minimum percentage of the
    /// nominal.
    /// </summary>
    public async Task SetNominalFlowRateAsync(double absNominal)
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            var currentMinimum = globalRoomSettings.Minimum;
            double currentNominal = globalRoomSettings.Nominal;
            // The percentage uses floating-point division because currentNominal is a double.
            // Example: minimum 30 and nominal 60 give 50. A nominal of 0 gives infinity or NaN
            // here, and that value is carried into newMinimum.
            double currentPercentage = currentMinimum * 100 / currentNominal;
            // Continuing the example: absNominal 80 at 50 percent gives a new minimum of 40.
            double newMinimum = absNominal * currentPercentage / 100;

            // The nominal is written before the minimum. If the second call fails, the new nominal
            // stays on the device with the old minimum, and the caller gets the wrapped exception.
            await _decisionService.SetNominalFlowRateAsync(absNominal);
            await _decisionService.SetMinimumFlowRateAsync(newMinimum);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<double> GetNominalFlowRateAsync()
    {
        try
        {
            return await _decisionService.GetNominalFlowRateAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }


    public async Task<SilentSettings> GetSilentSettingsAsync()
    {
        try
        {
            return await _decisionService.GetSilentSettingsAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetSilentSettingsAsync(SilentSettings silent)
    {
        try
        {
            await _decisionService.SetSilentSettingsAsync(silent);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetCo2MaxValueAsync(int maxCo2)
    {
        try
        {
            // This is a read-modify-write. Only the CO2 static bounds are changed on the mapped
            // request, and the rest of what was read is sent back in the same call.
            DemandResponse demandResponse = await _decisionService.GetDemandSettingsAsync();

            var demandRequest = _mapper.Map<DemandRequest>(demandResponse);
            demandRequest.Co2.Static.Maximum = maxCo2;
            // The minimum is always set 250 below the maximum: maxCo2 1200 gives 950. No bounds
            // are checked, so a maxCo2 of 200 sends a minimum of -50.
            demandRequest.Co2.Static.Minimum = maxCo2 - 250;

            await _decisionService.SetDemandSettingsAsync(demandRequest);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<HealthboxGoInstallationDetails> GetHealthboxGoInstallationDetailsAsync()
    {
        // These two reads run one after the other and are not wrapped in a try, so a failure in
        // either one surfaces as the raw Refit exception.
        GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
        GlobalConstellationResponse globalConstellationSettings = await _constellationService.GetGlobalConstellationSettingsAsync();

        // DeviceType is a fixed string and is not read from the device.
        var deviceType = "HealthboxGo";

        return new HealthboxGoInstallationDetails
        {
            RoomType = globalRoomSettings.Type,
            Nominal = globalRoomSettings.Nominal,
            Country = globalConstellationSettings.Country.Value,
            Icon = globalConstellationSettings.Icon.Value,
            DeviceName = globalConstellationSettings.DeviceName.Value,
            WarrantyNumber = globalConstellationSettings.Warranty.Value,
            FirmwareVersion = globalConstellationSettings.FirmwareVersion.Value,
            DeviceType = deviceType
        };
    }

    public async Task<HealthboxGoRoomTypesEnum> GetRoomTypeAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();

            // The TryParse result is ignored. An unrecognised room type name leaves enumRoomType
            // at the enum's default value (the member with value 0), and that value is returned.
            Enum.TryParse(globalRoomSettings.Type, out HealthboxGoRoomTypesEnum enumRoomType);
            return enumRoomType;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<double> GetNominalAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            return globalRoomSettings.Nominal;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<double> GetMinimumAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            return globalRoomSettings.Minimum;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<double> GetMinimumFlowRatePercentageAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            var currentMinimum = globalRoomSettings.Minimum;
            double currentNominal = globalRoomSettings.Nominal;

            // This is the same formula SetNominalFlowRateAsync uses. Example: minimum 45 and
            // nominal 90 return 50.
            return currentMinimum * 100 / currentNominal;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetMinimumFlowRatePercentageAsync(double minimumPercentage)
    {
        try
        {
            // The nominal comes from the nominal endpoint, not from the global room settings.
            var currentNominal = await _decisionService.GetNominalFlowRateAsync();
            // Example: nominal 120 and minimumPercentage 25 give a minimum flow rate of 30. The
            // percentage is not range-checked.
            double minimumFlowRate = currentNominal * minimumPercentage / 100;
            await _decisionService.SetMinimumFlowRateAsync(minimumFlowRate);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<List<ProfileResponse>> GetAvailableProfilesAsync()
    {
        try
        {
            return await _decisionService.GetProfilesAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetProfileAsync(int profile)
    {
        try
        {
            await _decisionService.SetDecisionRoomProfileAsync(profile);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<int> GetProfileNumberAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            // The active profile is read from the global room settings and not from the profile
            // list. SetProfileAsync writes it through the decision room profile call.
            return globalRoomSettings.Profile;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<BoostResponse> GetBoostSettingsAsync()
    {
        try
        {
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            // Boost settings are read from the global room settings, while SetBoostSettingsAsync
            // writes them through a separate call.
            return globalRoomSettings.Boost;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<Dictionary<RoomType, int>> GetDefaultNominalResponseAsync()
    {
        var result = new Dictionary<RoomType, int>();

        try
        {
            var defaultNominalResponse = await _decisionService.GetDefaultNominalFlowRates();
            // A null or empty device answer returns the cached table instead of an empty
            // dictionary.
            if (defaultNominalResponse == null || defaultNominalResponse.Count == 0)
            {
                return _defaultNominals.GetDefaultNominalsFromCache();
            }

            // Every entry of the device response is kept. Enum.Parse throws if the room
            // name is not a RoomType member, and that exception is not wrapped.
            foreach (var entry in defaultNominalResponse)
            {
                // The indexer assigns values, so if two entries name the same room, the later
                // entry's nominal wins.
                result[(RoomType)Enum.Parse(typeof(RoomType), entry.Room)] = entry.Nominal;
            }

            return result;
        }
        catch (Refit.ApiException exception)
        {
            // Only 404 falls back to the cache. Every other API error status is rethrown wrapped.
            if (exception.StatusCode == HttpStatusCode.NotFound)
            {
                return _defaultNominals.GetDefaultNominalsFromCache();
            }

            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// Null entries are skipped. Of two sensors that report the same SensorType, the first is kept.
    /// </summary>
    public async Task<bool> IsCo2SensorConnectedAsync()
    {
        try
        {
            SensorDictionaryResponse sensorListResponse = await _constellationService.GetSensorListAsync();

            // A typed key comes from each sensor's SensorType, so the check below is a plain key
            // lookup.
            Dictionary<string, BaseSensorResponse> activeSensors = sensorListResponse.Values
                .Where(x => x != null)
                .GroupBy(x => x.SensorType)
                .ToDictionary(g => g.Key, g => g.First());

            // The lookup uses the dictionary's default comparer, so only the exact, case-sensitive
            // string "co2" counts as connected.
            return activeSensors.ContainsKey("co2");
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<bool> GetStopFlowDecisionControlStatus()
    {
        // There is no try here, so Refit exceptions from this call and from
        // SetStopFlowDecisionControl are not converted to SdkException.
        return await _decisionService.GetStopFlowDecisionControl();
    }

    public async Task SetStopFlowDecisionControl(bool enable)
    {
        await _decisionService.SetStopFlowDecisionControl(enable);
    }

    public async Task<Co2Settings> GetCo2ValuesAsync()
    {
        try
        {
            var demandResponse = await _decisionService.GetDemandSettingsAsync();
            // Only the static CO2 block of the demand settings is returned; this is the same block
            // that SetCo2MaxValueAsync overwrites.
            return demandResponse.Co2.Static;
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }


    /// <summary>
    /// Supported firmware version : >= 4.2
    /// </summary>
    public async Task SetConfiguredStateAsync(ConfiguredStateRequest request)
    {
        try
        {
            // Only request.State is forwarded to the device service.
            await _deviceService.SetConfiguredStateAsync(request.State);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<ConfiguredStateResponse> GetConfiguredStateAsync()
    {
        try
        {
            return await _deviceService.GetConfiguredStateAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    #endregion

    #region V4 methods

    public async Task<SensorPresets> GetSensorPresetH2OAsync()
    {
        try
        {
            SensorPresetsResponse response = await _decisionService.GetSensorPresetsAsync();
            // SensorType is always set to Rh. The numeric sensitivity from the device is cast to
            // SensitivityEnum, and a cast like this does not check that the number is a defined
            // member.
            return new SensorPresets { SensorType = SensorTypeEnum.Rh, Sensitivity = (SensitivityEnum)response.Sensitivity};
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetSensorPresetH2OAsync(SensitivityEnum preset)
    {
        try
        {
            await _decisionService.SetSensorPresetsAsync(preset);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task<BreezeSettings> GetBreezeSettingsAsync()
    {
        try
        {
            return await _decisionService.GetDecisionBreezeAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetBreezeSettingsAsync(BreezeSettings breezeSettings)
    {
        try
        {
            await _decisionService.SetDecisionBreezeAsync(breezeSettings);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    #endregion
}
