/*
 * Exposes a device's ventilation functions as async methods that forward to three helper services,
 * all built in the constructor from one IP address and API key. Each Refit.ApiException caught is
 * turned into an SdkException<string> carrying the request, method, status code and reason phrase.
 * Most methods pass one call straight through, but a few read before they write. The flow-rate
 * setters derive the minimum from current room settings or nominal, the CO2 setter copies current
 * demand settings into a request, and the default flow lookup sets the room type, waits, then
 * reads. These read-then-write steps are separate HTTP calls, so anything changed on the device
 * between the read and the write is overwritten by the write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Connection handling comes from EspService through the factory and connection info; the
    /// fields below are created once per instance and never replaced.
    /// </summary>
    public class WavesService : EspService, IWavesService
    {

        /// <summary>
        /// Pause between setting the room type and reading the nominal in GetDefaultFlowRateAsync;
        /// that method is its only user.
        /// </summary>
        private const int DELAYINMILLISECONDS = 500;
        /// <summary>
        /// Handles room, flow, boost, breeze, silent, demand, profile and stop-flow calls; most
        /// public methods go through it.
        /// </summary>
        private readonly IWavesDecisionService _decisionService;
        /// <summary>
        /// Serves device information and calibration reads and commands, plus the calibration
        /// pressures used in the installation details.
        /// </summary>
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Serves the global constellation settings and the sensor list.
        /// </summary>
        private readonly IConstellationService _constellationService;
        /// <summary>
        /// Built from MappingProfile in the constructor and used only to turn a DemandResponse into
        /// a DemandRequest in SetCo2MaxValueAsync.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Fallback source for GetDefaultNominalResponseAsync when the endpoint returns no data or
        /// answers 404.
        /// </summary>
        private readonly DefaultNominals _defaultNominals;

        public WavesService(IHttpClientFactory httpClientFactory, SecuredLocalConnectionInfo securedLocalConnectionInfo) : base(httpClientFactory, securedLocalConnectionInfo)
        {
            // Each instance builds its own mapper configuration from MappingProfile rather than
            // receiving a shared one.
            MapperConfiguration config = new MapperConfiguration(mc =>
            {
                mc.AddProfile(new MappingProfile());
            });
            _mapper = config.CreateMapper();

            // All three helpers take the IP and API key from the same connection info given to the
            // base class, so they address the same host with the same key.
            _decisionService = new WavesDecisionService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _deviceService = new DeviceService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _constellationService = new ConstellationService(httpClientFactory, securedLocalConnectionInfo.IpAddress, securedLocalConnectionInfo.ApiKey);
            _defaultNominals = new DefaultNominals();
        }

        public async Task<DeviceInformation> GetDeviceInformationAsync()
        {
            try
            {
                // DeviceState arrives as text and is converted to DeviceStateEnum by the
                // GetValueFromDescription extension; CalibrationResult is passed through
                // unchanged.
                var deviceInformationResponse = await _deviceService.GetWavesDeviceInformationAsync();
                return new DeviceInformation
                {
                    CalibrationResult = deviceInformationResponse.CalibrationResult,
                    DeviceState = deviceInformationResponse.DeviceState.GetValueFromDescription<DeviceStateEnum>()
                };
            }
            catch (Refit.ApiException apiException)
            {
                // Only Refit.ApiException is translated; other exceptions, including any from the
                // enum conversion above, propagate as they are. The response content is not
                // carried into the SdkException.
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<CalibrationResponse> GetCalibrationResultAsync()
        {
            try
            {
                // Returns the device service's response object directly, without any mapping.
                return await _deviceService.GetCalibrationResultAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<CalibrationState> GetCalibrationStateAsync()
        {
            try
            {
                // The response Id is text converted to CalibrationStateEnum; Progress and
                // Remaining are copied as received.
                var calibrationStateResponse = await _deviceService.GetCalibrationStateAsync();

                return new CalibrationState
                {
                    Id = calibrationStateResponse.Id.GetValueFromDescription<CalibrationStateEnum>(),
                    Progress = calibrationStateResponse.Progress,
                    Remaining = calibrationStateResponse.Remaining
                };
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<CalibrationState> StartCalibrationAsync()
        {
            try
            {
                // Starting calibration returns the new state in the same shape as
                // GetCalibrationStateAsync, so it is mapped the same way.
                CalibrationStateResponse calibrationStateResponse = await _deviceService.StartCalibrationAsync();

                return new CalibrationState
                {
                    Id = calibrationStateResponse.Id.GetValueFromDescription<CalibrationStateEnum>(),
                    Progress = calibrationStateResponse.Progress,
                    Remaining = calibrationStateResponse.Remaining
                };
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<CalibrationState> StopCalibrationAsync()
        {
            try
            {
                // Stopping uses the same state mapping as the start and get methods.
                CalibrationStateResponse calibrationStateResponse = await _deviceService.StopCalibrationAsync();

                return new CalibrationState
                {
                    Id = calibrationStateResponse.Id.GetValueFromDescription<CalibrationStateEnum>(),
                    Progress = calibrationStateResponse.Progress,
                    Remaining = calibrationStateResponse.Remaining
                };
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<int> GetDefaultFlowRateAsync(WavesRoomTypesEnum wavesRoomTypesEnum)
        {
            try
            {
                // This writes the room type to the device rather than only looking it up, so the
                // device keeps the new type after this method returns.
                await _decisionService.SetRoomTypeAsync(wavesRoomTypesEnum);

                // It takes a small amount of time for the room type to update.
                // Not doing this can yield a subsequent error.
                await Task.Delay(DELAYINMILLISECONDS);

                // The double nominal is cast to int, which truncates toward zero: 127.9 becomes
                // 127.
                return (int)await _decisionService.GetNominalFlowRateAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage , apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<BreezeSettings> GetBreezeSettingsAsync()
        {
            try
            {
                // Passes the decision service's BreezeSettings through unchanged;
                // SetBreezeSettingsAsync sends the same type back.
                return await _decisionService.GetDecisionBreezeAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetBreezeSettingsAsync(BreezeSettings breezeSettings)
        {
            try
            {
                await _decisionService.SetDecisionBreezeAsync(breezeSettings);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetBoostSettingsAsync(BoostRequest boostRequest)
        {
            try
            {
                // The caller's BoostRequest is sent as is; GetBoostSettingsAsync reads boost back
                // as part of the global room settings.
                await _decisionService.SetBoostSettingsAsync(boostRequest);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetRoomTypeAsync(WavesRoomTypesEnum wavesRoomTypesEnum)
        {
            try
            {
                // No delay follows here; GetDefaultFlowRateAsync adds one before reading after
                // this same call.
                await _decisionService.SetRoomTypeAsync(wavesRoomTypesEnum);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetNominalFlowRateAsync(double absNominal)
        {
            try
            {
                // Keeps the device's current minimum-to-nominal ratio across the nominal change:
                // for Minimum 30 and Nominal 120 the ratio is 25%, so a new nominal of 200 gets a
                // minimum of 200 * 25 / 100 = 50.
                var globalSettings = await _decisionService.GetGlobalRoomSettingsAsync();
                // With a Nominal of zero the double division yields Infinity or NaN rather than
                // throwing, and that value flows into the minimum that is sent.
                double globalMinimumPercentage = (globalSettings.Minimum * 100) / globalSettings.Nominal;
                double percentage = (absNominal * globalMinimumPercentage) / 100;
                // Despite the variable name, the value sent is an absolute flow, not a percentage;
                // the minimum is written before the nominal.
                await _decisionService.SetMinimumFlowRateAsync(percentage);

                await _decisionService.SetNominalFlowRateAsync(absNominal);

            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<double> GetNominalFlowRateAsync()
        {
            try
            {
                // Reads the nominal from its own decision endpoint; GetNominalAsync instead reads
                // the Nominal field of the global room settings.
                return await _decisionService.GetNominalFlowRateAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<SilentSettings> GetSilentSettingsAsync()
        {
            try
            {
                return await _decisionService.GetSilentSettingsAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetSilentSettingsAsync(SilentSettings silent)
        {
            try
            {
                await _decisionService.SetSilentSettingsAsync(silent);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetCo2MaxValueAsync(int maxCo2)
        {
            try
            {
                // Reads the full current demand settings, so every field the mapper copies is
                // written back unchanged and only the static CO2 bounds are replaced.
                DemandResponse demandSettingsResponse = await _decisionService.GetDemandSettingsAsync();
                DemandRequest demandRequest = _mapper.Map<DemandRequest>(demandSettingsResponse);

                demandRequest.Co2.Static.Maximum = maxCo2;
                // The minimum is always 150 below the maximum: maxCo2 1200 gives a range of 1050
                // to 1200, and maxCo2 100 gives a minimum of -50, which is sent as is.
                demandRequest.Co2.Static.Minimum = maxCo2 - 150;

                await _decisionService.SetDemandSettingsAsync(demandRequest);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        /// <summary>
        /// Return a WavesInstallationDetails object that stores all the installation details of the Waves device
        /// This method calls both the Global Room Settings API and the Global Constellation API
        /// </summary>
        /// <returns></returns>
        public async Task<WavesInstallationDetails> GetWavesInstallationDetailsAsync()
        {
            // The three reads run one after another, and this method has no catch, so a
            // Refit.ApiException from any of them reaches the caller unwrapped.
            GlobalRoomSettings globalRoomSettings = await _decisionService.GetGlobalRoomSettingsAsync();
            GlobalConstellationResponse constellationResponse = await _constellationService.GetGlobalConstellationSettingsAsync();
            CalibrationResponse globalCalibrationResponse = await _deviceService.GetCalibrationResultAsync();

            string deviceType = "Waves";
            // DeviceType stays "Waves" unless the constellation subtype equals this one specific
            // code.
            if (constellationResponse.Subtype.Value == "G0000898")
            {
                deviceType = "Waves - CO2";
            }

            // The pressures come from calibration, the room type and nominal from the global room
            // settings, and the identity fields from the constellation values.
            return new WavesInstallationDetails
            {
                MaxPressure = globalCalibrationResponse.MaxPressure,
                Pressure = globalCalibrationResponse.Pressure,
                RoomType = globalRoomSettings.Type,
                Nominal = globalRoomSettings.Nominal,
                Country = constellationResponse.Country.Value,
                Icon = constellationResponse.Icon.Value,
                DeviceName = constellationResponse.DeviceName.Value,
                WarrantyNumber = constellationResponse.Warranty.Value,
                FirmwareVersion = constellationResponse.FirmwareVersion.Value,
                DeviceType = deviceType
            };
        }

        public async Task<WavesRoomTypesEnum> GetRoomTypeAsync()
        {
            try
            {
                GlobalRoomSettings globalRoomSettingsResponse = await _decisionService.GetGlobalRoomSettingsAsync();

                // Parses the room type text by enum member name, case-sensitively; if parsing
                // fails, the out value is the enum's default, zero, and that is what is returned.
                var successfulParse = Enum.TryParse(globalRoomSettingsResponse.Type, out WavesRoomTypesEnum wavesRoomTypesEnum);

                return wavesRoomTypesEnum;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<double> GetNominalAsync()
        {
            try
            {
                GlobalRoomSettings globalRoomSettingsResponse = await _decisionService.GetGlobalRoomSettingsAsync();
                return globalRoomSettingsResponse.Nominal;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<double> GetMinimumAsync()
        {
            try
            {
                GlobalRoomSettings globalRoomSettingsResponse = await _decisionService.GetGlobalRoomSettingsAsync();
                return globalRoomSettingsResponse.Minimum;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<double> GetMinimumFlowRatePercentageAsync()
        {
            try
            {
                var globalSettings = await _decisionService.GetGlobalRoomSettingsAsync();
                // Minimum as a percentage of nominal: Minimum 30 over Nominal 120 gives 25. A zero
                // Nominal yields Infinity or NaN.
                double globalMinimumPercentage = (globalSettings.Minimum * 100) / globalSettings.Nominal;
                return globalMinimumPercentage;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetMinimumFlowRatePercentageAsync(double minimumPercentage)
        {
            try
            {
                // Converts the percentage to an absolute flow against the current nominal, so 25%
                // of a nominal of 120 gives 30; the nominal itself is left unchanged.
                var nominal = await _decisionService.GetNominalFlowRateAsync();
                var minAbsValue = nominal * minimumPercentage / 100;
                await _decisionService.SetMinimumFlowRateAsync(minAbsValue);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<List<ProfileResponse>> GetAvailableProfilesAsync()
        {
            try
            {
                return await _decisionService.GetProfilesAsync();
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task SetProfileAsync(int profile)
        {
            try
            {
                // The profile is sent as an int; GetProfileNumberAsync reads it back from the
                // Profile field of the global room settings.
                await _decisionService.SetDecisionRoomProfileAsync(profile);
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<int> GetProfileNumberAsync()
        {
            try
            {
                GlobalRoomSettings globalRoomSettingsResponse = await _decisionService.GetGlobalRoomSettingsAsync();
                return globalRoomSettingsResponse.Profile;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<BoostResponse> GetBoostSettingsAsync()
        {
            try
            {
                GlobalRoomSettings globalRoomSettingsResponse = await _decisionService.GetGlobalRoomSettingsAsync();

                // Boost is read as part of the global room settings, while the setter sends a
                // separate BoostRequest type.
                return globalRoomSettingsResponse.Boost;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Return the Default Nominal values for all roomtypes as a Dictionary of <see cref="RoomType"/> to <see cref="int"/>.
        ///     When the endpoint is not available or returns no values, default values are returned.
        /// </summary>
        public async Task<Dictionary<RoomType, int>> GetDefaultNominalResponseAsync()
        {
            var result = new Dictionary<RoomType, int>();
            try
            {
                // A null or empty list falls back to the cached defaults, and so does a 404 below;
                // other API errors are wrapped and thrown.
                List<DefaultNominalResponse> defaultNominalResponses = await _decisionService.GetDefaultNominalFlowRates();

                if (defaultNominalResponses == null || defaultNominalResponses.Count == 0)
                {
                    return _defaultNominals.GetDefaultNominalsFromCache();
                }

                foreach (var defaultNominal in defaultNominalResponses)
                {
                    // Each Room string must match a RoomType member name exactly, or Enum.Parse
                    // throws ArgumentException; a room listed twice makes Dictionary.Add throw
                    // ArgumentException. Neither is caught by the ApiException handler.
                    result.Add((RoomType)Enum.Parse(typeof(RoomType), defaultNominal.Room), defaultNominal.Nominal);
                }

                return result;
            }
            catch (Refit.ApiException apiException)
            {
                // Only 404 is treated as the endpoint being unavailable; any other status is
                // translated as in the other methods.
                if (apiException.StatusCode == HttpStatusCode.NotFound)
                {
                    return _defaultNominals.GetDefaultNominalsFromCache();
                }
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        /// <summary>
        /// Checks if there is an Co2 sensor connected.
        /// </summary>
        /// <returns>True if a Co2 sensor is connected, false otherwise.</returns>
        public async Task<bool> IsCo2SensorConnectedAsync()
        {
            try
            {
                var result = await _constellationService.GetSensorListAsync();

                // Null entries are dropped and sensors are grouped by SensorType, keeping the
                // first of each type, so the dictionary holds one entry per type.
                var filteredResult = result.Values.Where(x => x != null).GroupBy(x => x.SensorType).ToDictionary(g => g.Key, g => g.First());

                // The lookup uses the default string comparer, so only the exact lowercase key
                // "co2" counts as a connected CO2 sensor.
                return filteredResult.ContainsKey("co2");
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }

        public async Task<bool> GetStopFlowDecisionControlStatus()
        {
            // There is no try/catch here or in the setter below, so a Refit.ApiException from the
            // stop-flow calls reaches the caller unwrapped.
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
                var demandSettingsResponse = await _decisionService.GetDemandSettingsAsync();
                // Returns only the static CO2 block of the demand settings, the same part whose
                // Maximum and Minimum SetCo2MaxValueAsync writes.
                return demandSettingsResponse.Co2.Static;
            }
            catch (Refit.ApiException apiException)
            {
                throw new SdkException<string>(apiException.RequestMessage, apiException.HttpMethod, apiException.StatusCode, apiException.ReasonPhrase);
            }
        }
    }
}
