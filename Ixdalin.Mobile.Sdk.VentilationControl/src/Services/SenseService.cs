/*
 * Exposes Sense device operations over one local connection by building decision, device and
 * constellation sub-services from the same address and key. Most methods forward a single call and
 * rethrow Refit.ApiException as SdkException<string>; the two installation-detail methods do not
 * wrap exceptions. Installation details are converted between the constellation's unit/value
 * strings and typed values. IsCo2SensorOnlyAsync derives its answer from the comfort-index sensor
 * weights that GetComfortIndexSettingsAsync returns.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Core.Exceptions;
using Core.Models;
using CustomExtensions;
using Models;
using Requests;
using Responses;
using Services.Internal;

public class SenseService : EspService, ISenseDeviceService
{
    private readonly ISenseDecisionService _decisionService;
    private readonly IDeviceService _deviceService;
    private readonly IConstellationService _constellationService;

    internal SenseService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo)
        : base(httpClientFactory, securedLocalConnectionInfo)
    {
        // All three sub-services share the factory, IP address and API key, so every call in this
        // class goes to the same device.
        _decisionService = new SenseDecisionService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
        _deviceService = new DeviceService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
        _constellationService = new ConstellationService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
    }

    #region Generic methods

    public async Task<DeviceStateResponse> GetDeviceInformationAsync()
    {
        try
        {
            return await _deviceService.GetSenseDeviceInformationAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    #endregion

    #region Device specific methods

    /// <summary>
    /// This is only for Sense R180
    /// </summary>
    public async Task<DarkModeSettings> GetDarkModeSettingsAsync()
    {
        try
        {
            return await _decisionService.GetDarkModeSettingsAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense R180
    /// </summary>
    public async Task SetDarkModeSettingsAsync(DarkModeSettings darkModeSettings)
    {
        try
        {
            await _decisionService.SetDarkModeSettingsAsync(darkModeSettings);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense R90
    /// </summary>
    public async Task<LedFeedbackSettingsResponse> GetLedFeedbackSettingsAsync()
    {
        try
        {
            return await _decisionService.GetLedFeedbackSettingsAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense R90
    /// </summary>
    public async Task SetLedFeedbackSettingsAsync(LedFeedbackSettingsRequest ledFeedbackSettings)
    {
        try
        {
            await _decisionService.SetLedFeedbackSettingsAsync(ledFeedbackSettings);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense R90
    /// </summary>
    public async Task SetManualDecisionSettingsAsync(ManualDecisionSettingsRequest manualDecisionSettings)
    {
        try
        {
            await _decisionService.SetManualDecisionSettingsAsync(manualDecisionSettings);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense R90
    /// </summary>
    public async Task<ManualDecisionSettingsResponse> GetManualDecisionSettingsAsync()
    {
        try
        {
            return await _decisionService.GetManualDecisionSettingsAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    public async Task SetComfortIndexSettingsAsync(ComfortIndexSettingsRequest comfortIndexSettings)
    {
        try
        {
            await _decisionService.SetComfortIndexSettingsAsync(comfortIndexSettings);
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Communicated Intelligence
    /// </summary>
    public async Task<ComfortIndexSettingsResponse> GetComfortIndexSettingsAsync()
    {
        try
        {
            return await _decisionService.GetComfortIndexSettingsAsync();
        }
        catch (Refit.ApiException exception)
        {
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, exception.ReasonPhrase);
        }
    }

    /// <summary>
    /// This is only for Sense devices
    /// </summary>
    public async Task<SenseInstallationDetails> GetInstallationDetailsAsync()
    {
        // This call is not in a try, so a Refit exception reaches the caller unwrapped. The same
        // is true of the write in SetSenseInstallationDetailsAsync.
        GlobalConstellationResponse globalConstellation = await _constellationService.GetGlobalConstellationSettingsAsync();

        return new SenseInstallationDetails
        {
            BuildingType = globalConstellation.BuildingType.Value.ToBuildingType(),
            Country = globalConstellation.Country.Value,
            DeviceType = globalConstellation.DeviceType.Value,
            FirmWareVersion = globalConstellation.FirmwareVersion.Value,
            Occupation = globalConstellation.Occupation.Value,
            RoomType = globalConstellation.RoomType.Value.ToRoomType(),
            WarrantyNumber = globalConstellation.Warranty.Value,
            SerialNumber = globalConstellation.Serial.Value,
            VentilationPossible = globalConstellation.VentilationPossible.Value == "yes" ||
                                  globalConstellation.VentilationPossible.Value == "True",
            ZoneSize = globalConstellation.RoomSize.Value
        };
    }

    /// <summary>
    /// This is only for Sense devices
    /// </summary>
    public async Task SetSenseInstallationDetailsAsync(RoomType roomType, BuildingType buildingType, int zoneSize, int occupation, bool ventilationPossible)
    {
        // Each field gets an empty unit. Room and building types are sent as their enum member
        // names, and fields such as country or warranty are not part of this request.
        var request = new GlobalConstellationRequest
        {
            BuildingType = new UnitValue
            {
                Unit = string.Empty,
                Value = buildingType.ToString()
            },

            RoomType = new UnitValue
            {
                Unit = string.Empty,
                Value = roomType.ToString()
            },

            RoomSize = new UnitValueInt
            {
                Unit = string.Empty,
                Value = zoneSize
            },

            Occupation = new UnitValueInt
            {
                Unit = string.Empty,
                Value = occupation
            },

            VentilationPossible = new UnitValue
            {
                Unit = string.Empty,
                Value = ventilationPossible.ToString()
            }
        };

        await _constellationService.SetSenseGlobalConstellationSettingsAsync(request);
    }

    /// <summary>
    /// Determines whether the only sensor that is used to compute the decisions is the CO2 sensor
    /// </summary>
    public async Task<bool> IsCo2SensorOnlyAsync()
    {
        // This goes through the wrapping public method, so a failed read surfaces here as
        // SdkException<string>.
        IEnumerable<Models.RedundantModel.SensorWeight> preferredSensors = (await GetComfortIndexSettingsAsync()).PreferredSensors;
        var sensorWeights = new Dictionary<SensorType, double>();
        var co2Weight = 0.0;

        foreach (Models.RedundantModel.SensorWeight sensorWeight in preferredSensors)
        {
            if (sensorWeight.Sensor == SensorType.Co2)
            {
                // The CO2 weight is kept apart from the others. If several CO2 entries appear, the
                // last one's weight is used.
                co2Weight = sensorWeight.Weight;
                continue;
            }

            // Dictionary.Add throws ArgumentException if the same non-CO2 sensor appears twice in
            // the list.
            sensorWeights.Add(sensorWeight.Sensor, sensorWeight.Weight);
        }

        foreach (double sensorWeight in sensorWeights.Values)
        {
            // CO2 must be strictly heavier than every other sensor. Example: CO2 0.6 with humidity
            // 0.4 returns true, while CO2 0.5 with another sensor at 0.5 returns false.
            if (co2Weight <= sensorWeight)
            {
                return false;
            }
        }

        // This is also reached when no other sensor is listed, even if there was no CO2 entry and
        // co2Weight stayed 0.
        return true;
    }

    #endregion
}
