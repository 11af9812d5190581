/*
 * Translates a device's dark mode, LED feedback, manual decision and comfort index settings
 * between the SDK's models and the request and response models of one API client. That client is
 * built once in the constructor from an IP address and API key, and it is the only state the
 * methods share. The get methods reshape device replies: a disabled LED reads as brightness 0, and
 * sensor name strings become SensorType values. The set methods do the reverse, sending any
 * brightness below 10 as 10 with the LEDs switched off. Each call catches Refit's ApiException and
 * rethrows it as SdkException<string> with the request message, HTTP method, status code and
 * reason phrase.
 */
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    ///     Sense Decision Service
    /// </summary>
    internal class SenseDecisionService : ISenseDecisionService
    {
        /// <summary>
        /// Fallback times, as hour:minute:second strings, that GetDarkModeSettingsAsync reports
        /// when the Monday schedule it reads is empty or has no matching on or off entry.
        /// </summary>
        private const string DARKTIMEON = "22:00:00";
        private const string DARKTIMEOFF = "08:00:00";

        /// <summary>
        /// Client created once in the constructor and used by every get and set method; it is never
        /// replaced afterwards.
        /// </summary>
        private readonly ISenseDecisionApi _decisionApi;

        /// <summary>
        ///     Sense Decision Constructor
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="ip"></param>
        /// <param name="apikey"></param>
        public SenseDecisionService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            // The device IP and the API key go straight into the client configuration; the key is
            // passed through as given.
            _decisionApi = EspRestServiceFactory.CreateClient<ISenseDecisionApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = ip,
                ApiKey = apikey
            });
        }

        /// <summary>
        ///     Set Dark Mode Settings
        /// </summary>
        /// <param name="darkModeSettings"></param>
        /// <returns></returns>
        public async Task SetDarkModeSettingsAsync(DarkModeSettings darkModeSettings)
        {
            try
            {
                // The same two-entry list, dark from DarkTimeOn and light from DarkTimeOff, is
                // assigned to all seven days below, so every day gets an identical schedule and
                // all days share one list instance.
                var darkModeOn = new DarkMode { Dark = true, Time = darkModeSettings.DarkTimeOn };
                var darkModeOff = new DarkMode { Dark = false, Time = darkModeSettings.DarkTimeOff };
                var defaultDarkMode = new List<DarkMode> { darkModeOn, darkModeOff };
                var brightness = darkModeSettings.Brightness;
                var ledsEnabled = true;

                // Any brightness below 10 is sent as 10 with LedsEnabled false, so 5 becomes
                // Brightness 10 with LEDs off, while 10 or more is sent unchanged with LEDs on.
                // GetDarkModeSettingsAsync reports 0 when LEDs are off, so a stored 5 reads back
                // as 0.
                if (darkModeSettings.Brightness < 10)
                {
                    brightness = 10;
                    ledsEnabled = false;
                }

                var darkPostRequest = new DarkModeSettingsRequest
                {
                    Enable = darkModeSettings.Enable,
                    Brightness = brightness,
                    LedsEnabled = ledsEnabled,
                    Monday = defaultDarkMode,
                    Tuesday = defaultDarkMode,
                    Wednesday = defaultDarkMode,
                    Thursday = defaultDarkMode,
                    Friday = defaultDarkMode,
                    Saturday = defaultDarkMode,
                    Sunday = defaultDarkMode
                };

                // Only an ApiException from this call is converted below; any other exception type
                // leaves the method unchanged.
                await _decisionApi.SetDarkModeSettingsAsync(darkPostRequest);
            }
            catch (ApiException ex)
            {
                // Same conversion as in every other method, so callers only have to handle
                // SdkException<string> for HTTP failures.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Get Dark Mode Settings
        /// </summary>
        /// <returns></returns>
        public async Task<DarkModeSettings> GetDarkModeSettingsAsync()
        {
            // Defaults are assigned before the request and are overwritten only when the Monday
            // schedule has entries.
            var darkTimeOn = DARKTIMEON;
            var darkTimeOff = DARKTIMEOFF;
            try
            {
                var response = await _decisionApi.GetDarkModeSettingsAsync();
                // With LEDs disabled the device's stored brightness is ignored and 0 is reported,
                // which undoes the 10-with-LEDs-off encoding used by SetDarkModeSettingsAsync.
                var brightness = response.LedsEnabled ? response.Brightness : 0;

                // Only Monday is read, since SetDarkModeSettingsAsync writes the same list to
                // every day. The first dark entry gives the on time and the first light entry
                // gives the off time; a missing entry or a null Time falls back to the constant.
                if (response.Monday.Any())
                {
                    darkTimeOn = response.Monday.FirstOrDefault(i => i.Dark.Equals(true))?.Time ?? DARKTIMEON;
                    darkTimeOff = response.Monday.FirstOrDefault(i => i.Dark.Equals(false))?.Time ?? DARKTIMEOFF;
                }

                return new DarkModeSettings
                {
                    Enable = response.Enable,
                    Brightness = brightness,
                    DarkTimeOn = darkTimeOn,
                    DarkTimeOff = darkTimeOff
                };

            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Get Led Feedback Settings
        /// </summary>
        /// <returns>LedFeedbackSettingsResponse</returns>
        public async Task<LedFeedbackSettingsResponse> GetLedFeedbackSettingsAsync()
        {
            try
            {
                var response = new LedFeedbackSettingsResponse();

                // Each channel is reported as brightness 0 when it is disabled, whatever
                // brightness the device stores. For example, a ring with Enable false and
                // brightness 40 comes back as 0.
                var ledFeedbackSettings = await _decisionApi.GetLedFeedbackSettingsAsync();

                response.LedRing = new LedBrightness
                {
                    Brightness = ledFeedbackSettings.LedRing.Enable
                        ? ledFeedbackSettings.LedRing.Brightness
                        : 0
                };

                response.LedIcons = new LedBrightness
                {
                    Brightness = ledFeedbackSettings.LedIcons.Enable
                        ? ledFeedbackSettings.LedIcons.Brightness
                        : 0
                };
                response.DisplayTime = ledFeedbackSettings.DisplayTime;

                return response;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Set Led Feedback Settings
        /// </summary>
        /// <param name="ledFeedbackSettingsRequest"></param>
        /// <returns>Task</returns>
        public async Task SetLedFeedbackSettingsAsync(LedFeedbackSettingsRequest ledFeedbackSettingsRequest)
        {
            try
            {
                // Each channel follows the dark mode rule: a requested brightness below 10 is sent
                // as 10 with Enable false. So icons at 0 become Brightness 10 and disabled, and a
                // ring at 25 stays 25 and enabled. Automatic is always sent as false, and
                // DisplayTime is copied unchanged.
                var ledFeedbackSettings = new LedFeedbackSettings
                {
                    LedIcons = new LedIcons
                    {
                        Brightness = ledFeedbackSettingsRequest.LedIcons.Brightness < 10
                            ? 10
                            : ledFeedbackSettingsRequest.LedIcons.Brightness,
                        Enable = ledFeedbackSettingsRequest.LedIcons.Brightness >= 10,
                        Automatic = false
                    },
                    LedRing = new LedRing
                    {
                        Brightness = ledFeedbackSettingsRequest.LedRing.Brightness < 10
                            ? 10
                            : ledFeedbackSettingsRequest.LedRing.Brightness,
                        Enable = ledFeedbackSettingsRequest.LedRing.Brightness >= 10,
                        Automatic = false
                    },
                    DisplayTime = ledFeedbackSettingsRequest.DisplayTime
                };

                // Both channels and the display time go to the device in a single request.
                await _decisionApi.SetLedFeedbackSettingsAsync(ledFeedbackSettings);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Get Manual Decision Settings
        /// </summary>
        /// <returns>ManualDecisionSettingsResponse</returns>
        public async Task<ManualDecisionSettingsResponse> GetManualDecisionSettingsAsync()
        {
            // Filled with one entry per device limit, in the order the device returns them.
            var typeManualSensors = new List<ManualSensorResponse>();
            try
            {
                var manualDecisionSettings = await _decisionApi.GetManualDecisionSettingsAsync();

                var limits = manualDecisionSettings.Limits;
                var enable = manualDecisionSettings.Enable;

                foreach (var item in limits)
                {
                    // The device sensor name is lowercased before it is looked up against the
                    // SensorType descriptions. Low and High are copied without any range check.
                    var sensorDescription = item.Sensor.ToLowerInvariant().GetValueFromDescription<SensorType>();
                    typeManualSensors.Add(new ManualSensorResponse
                    {
                        Sensor = sensorDescription,
                        Low = item.Low,
                        High = item.High
                    });
                }

                // Enable is passed through as returned by the device.
                var manualDecision = new ManualDecisionSettingsResponse
                {
                    Enable = enable,
                    Limits = typeManualSensors
                };

                return manualDecision;

            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Set Manual Decision Settings
        /// </summary>
        /// <param name="manualDecisionSettings"></param>
        /// <returns>Task</returns>
        public async Task SetManualDecisionSettingsAsync(ManualDecisionSettingsRequest manualDecisionSettings)
        {
            // The request is mapped before the try block, so only the API call's ApiException is
            // converted; an error in the mapping step propagates as it is.
            var limits = new List<ManualSensor>();
            var enable = manualDecisionSettings.Enable;
            foreach (var item in manualDecisionSettings.Limits)
            {
                // Each SensorType value is sent as its description string, the reverse of the
                // lookup done in GetManualDecisionSettingsAsync.
                var sensorDesc = item.Sensor.GetDescription();
                limits.Add(new ManualSensor
                {
                    Sensor = sensorDesc,
                    Low = item.Low,
                    High = item.High
                });
            }

            // Limits are sent in the caller's order, with Low and High unchanged and no validation
            // of the bounds.
            var manualSettingsDec = new ManualDecisionSettings
            {
                Enable = enable,
                Limits = limits
            };

            try
            {
                await _decisionApi.SetManualDecisionSettingsAsync(manualSettingsDec);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Get Comfort Index Settings
        /// </summary>
        /// <returns>ComfortIndexSettingsResponse</returns>
        public async Task<ComfortIndexSettingsResponse> GetComfortIndexSettingsAsync()
        {
            // The response list uses the RedundantModel SensorWeight type, which holds a
            // SensorType. This is a different type from the unqualified SensorWeight in
            // SetComfortIndexSettingsAsync, which holds a string.
            var typePreferredSensors = new List<Models.RedundantModel.SensorWeight>();
            try
            {
                var indexSettings = await _decisionApi.GetComfortIndexSettingsAsync();
                foreach (var item in indexSettings.PreferredSensors)
                {
                    // Special case needed for AVOC value since sensorTypes don't have same name.
                    var sensorDescription = item.Sensor == "AVOC"
                        ? SensorType.Voc
                        : item.Sensor.ToLowerInvariant().GetValueFromDescription<SensorType>();
                    typePreferredSensors.Add(new Models.RedundantModel.SensorWeight
                    {
                        Sensor = sensorDescription,
                        Weight = item.Weight
                    });
                }

                // Default is copied as returned, and the preferred sensors keep the device's order
                // and weights.
                var preferredSensors = new ComfortIndexSettingsResponse
                {
                    Default = indexSettings.Default,
                    PreferredSensors = typePreferredSensors
                };

                return preferredSensors;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Set Comfort Index Settings
        /// </summary>
        /// <param name="comfortIndexSettings"></param>
        /// <returns>Task</returns>
        public async Task SetComfortIndexSettingsAsync(ComfortIndexSettingsRequest comfortIndexSettings)
        {
            // Built before the try block, so only ApiException from the API call is converted.
            var preferredSensors = new List<SensorWeight>();
            foreach (var item in comfortIndexSettings.PreferredSensors)
            {
                // Voc is sent as "Avoc" rather than its description, to match the device's sensor
                // name; every other type uses its description string.
                var sensorDesc = item.Sensor == SensorType.Voc
                    ? "Avoc"
                    : item.Sensor.GetDescription();
                preferredSensors.Add(new SensorWeight
                {
                    Sensor = sensorDesc,
                    Weight = item.Weight
                });
            }

            // Default and the mapped weights are sent together in one request, and the weights are
            // not checked or normalised.
            var sensorIndex = new ComfortIndexSettings
            {
                Default = comfortIndexSettings.Default,
                PreferredSensors = preferredSensors
            };

            try
            {
                await _decisionApi.SetComfortIndexSettingsAsync(sensorIndex);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
