/*
 * Wraps the device's decision REST endpoints behind the SDK's decision service interfaces, using a
 * Refit client bound to one IP address and API key. Each public method makes exactly one call on
 * that client. Some methods first build or reshape the request body, and some reshape the response
 * with AutoMapper or pick one entry from it. The room-level setters each send a global room
 * request with a single member filled, and each getter issues its own room-settings read.
 * Refit.ApiException is converted to SdkException<string>, and one stop-flow case converts
 * NullReferenceException; other exceptions pass through unchanged.
 */
using AutoMapper;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    /// The ventilation control service.
    /// </summary>
    internal class HealthboxGoDecisionService : IHealthboxGoDecisionService, IVentilationDecisionService
    {
        /// <summary>
        /// Fallback start and end of the silent window, used by GetSilentSettingsAsync when
        /// Monday's schedule has no matching entry.
        /// </summary>
        private const string SILENTTIMEON = "22:00:00";
        private const string SILENTTIMEOFF = "08:00:00";
        /// <summary>
        /// Created once in the constructor and used by every method, so all calls from one instance
        /// go to the same IP address and key.
        /// </summary>
        private readonly IHealthboxGoDecisionApi _decisionApi;

        // init mapper
        private readonly IMapper _mapper;

        /// <summary>
        /// Builds a mapper from MappingProfile for this instance only, then a Refit client aimed at
        /// the given IP. The API key defaults to empty and is handed to the client configuration as
        /// given.
        /// </summary>
        protected internal HealthboxGoDecisionService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            //Initialize mapper

            var config = new MapperConfiguration(mc => mc.AddProfile(new MappingProfile()));
            _mapper = config.CreateMapper();

            // init refit interfaces
            _decisionApi = EspRestServiceFactory
                .CreateClient<IHealthboxGoDecisionApi>(httpClientFactory, new ESPApiConfiguration { IpAddress = ip, ApiKey = apikey });
        }

        #region decision methods
        /// <inheritdoc />
        public async Task SetDecisionSettingsAsync(HealthboxGoDecisionSettingsRequest decisionSettingsRequest)
        {
            try
            {
                // Round-trips the request through JSON, so the body sent is a fresh instance
                // holding only what Json.NET writes and reads back. The indented formatting has no
                // effect on that copy.
                var decisionSettingsJson = JsonConvert.SerializeObject(decisionSettingsRequest, Formatting.Indented);
                var postBody = JsonConvert.DeserializeObject<HealthboxGoDecisionSettingsRequest>(decisionSettingsJson);
                await _decisionApi.SetDecisionSettingsAsync(postBody);
            }
            catch (Refit.ApiException ex)
            {
                // Only the request message, HTTP method, status code and reason phrase go into the
                // SDK exception; the ApiException itself is not among the arguments. The same
                // conversion repeats in every method below.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetMinimumFlowRateAsync(double minimum)
        {
            // Only Minimum is assigned, so every other member of the room request keeps its
            // default. The nominal, profile, type and stop-flow setters use the same
            // SetRoomSettingsAsync call in the same way.
            var globalRoomRequest = new HealthboxGoGlobalRoomRequest()
            {
                Minimum = minimum
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<double> GetMinimumFlowRateAsync()
        {
            try
            {
                // Each getter performs its own room-settings read, so reading the minimum and the
                // nominal flow rate costs two requests.
                var value = await _decisionApi.GetRoomSettingsAsync();
                return value.Minimum;
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<bool> GetStopFlowDecisionControl()
        {
            try
            {
                var value = await _decisionApi.GetRoomSettingsAsync();
                // If the response or its StopFlowDecisionControl is null, this dereference throws
                // NullReferenceException. The next catch turns that into
                // StopFlowNotAvailableException carrying the same message.
                return value.StopFlowDecisionControl.Enable;
            }
            catch (System.NullReferenceException ex)
            {
                throw new StopFlowNotAvailableException<string>(ex.Message);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetStopFlowDecisionControl(bool enable)
        {
            try
            {
                // Unlike the other single-field setters, the request is built inside the try. Only
                // StopFlowDecisionControl is set, wrapped in an EnableResponse.
                var globalRoomRequest = new HealthboxGoGlobalRoomRequest()
                {
                    StopFlowDecisionControl = new EnableResponse()
                    {
                        Enable = enable
                    }
                };

                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetNominalFlowRateAsync(double nominal)
        {
            // Only Nominal is assigned; the rest of the request keeps its defaults, as in
            // SetMinimumFlowRateAsync.
            var globalRoomRequest = new HealthboxGoGlobalRoomRequest()
            {
                Nominal = nominal
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }


        /// <inheritdoc />
        public async Task<double> GetNominalFlowRateAsync()
        {
            try
            {
                var value = await _decisionApi.GetRoomSettingsAsync();
                return value.Nominal;
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionRoomProfileAsync(int profile)
        {
            // The profile number is sent as given, with no range check in this method.
            var globalRoomRequest = new HealthboxGoGlobalRoomRequest()
            {
                Profile = profile
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionRoomTypeAsync(Core.Models.RoomType type)
        {
            // Converts between the two enums by name, so type.ToString() must name a
            // HealthboxGoRoomTypesEnum member. Otherwise Enum.Parse throws ArgumentException here,
            // before the try, and it reaches the caller unwrapped.
            var globalRoomRequest = new HealthboxGoGlobalRoomRequest()
            {
                Type = (HealthboxGoRoomTypesEnum)Enum.Parse(typeof(HealthboxGoRoomTypesEnum), type.ToString())
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<DecisionSettings> GetDecisionSettingsAsync()
        {
            try
            {
                var response = await _decisionApi.GetDecisionSettingsAsync();
                // The raw decision response is mapped to DecisionSettings through the profile
                // loaded in the constructor.
                return _mapper.Map<DecisionSettings>(response);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<CddResponse> GetCddVersionAsync()
        {
            try
            {
                // Returned as received from the device, with no mapping.
                return await _decisionApi.GetCddVersionAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<List<ProfileResponse>> GetProfilesAsync()
        {
            try
            {
                return await _decisionApi.GetProfilesAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
        #endregion

        #region silent settings
        /// <inheritdoc />
        public async Task SetSilentSettingsAsync(SilentSettings silentSettings)
        {
            try
            {
                // The silent window is written as two switch points: an entry with Silent true at
                // SilentTimeOn starts the silent period, and one with Silent false at
                // SilentTimeOff ends it.
                var from = new SilentDayParameters
                {
                    Silent = true,
                    Time = silentSettings.SilentTimeOn,
                };

                var until = new SilentDayParameters
                {
                    Silent = false,
                    Time = silentSettings.SilentTimeOff,
                };

                // The same list instance is assigned to all seven days, so the window repeats
                // daily. Separate per-day schedules cannot be expressed through this method.
                var days = new List<SilentDayParameters> { from, until };

                var postBody = new Silent
                {
                    Enable = silentSettings.Enable,
                    Reduction = silentSettings.Reduction,
                    Monday = days,
                    Tuesday = days,
                    Wednesday = days,
                    Thursday = days,
                    Friday = days,
                    Saturday = days,
                    Sunday = days,
                };

                // A null silentSettings argument fails when the entries are built above, before
                // this call, with a NullReferenceException that is not converted.
                await _decisionApi.SetSilentSettingsAsync(postBody);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<SilentSettings> GetSilentSettingsAsync()
        {
            // Replaced on both branches below before it is returned.
            var silentSettings = new SilentSettings();
            try
            {
                var response = await _decisionApi.GetSilentSettingsAsync();

                // Only Monday is read back, matching the setter that writes one list to every day.
                // Count is read directly, so the response must carry a Monday list. Example:
                // Monday = [{Silent=true, Time="23:00:00"}] gives SilentTimeOn "23:00:00". With no
                // Silent=false entry, SilentTimeOff falls back to "08:00:00".
                if (response.Monday.Count > 0)
                {
                    silentSettings = new SilentSettings
                    {
                        Enable = response.Enable,
                        Reduction = response.Reduction,
                        SilentTimeOn = response.Monday.FirstOrDefault(x => x.Silent.Equals(true))?.Time ?? SILENTTIMEON,
                        SilentTimeOff = response.Monday.FirstOrDefault(x => x.Silent.Equals(false))?.Time ?? SILENTTIMEOFF,
                    };
                }
                else
                {
                    // An empty Monday list yields the 22:00:00 to 08:00:00 defaults, while Enable
                    // and Reduction still come from the device.
                    silentSettings = new SilentSettings
                    {
                        Enable = response.Enable,
                        Reduction = response.Reduction,
                        SilentTimeOn = SILENTTIMEON,
                        SilentTimeOff = SILENTTIMEOFF,
                    };
                }

                return silentSettings;
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
        #endregion

        #region program
        /// <inheritdoc />
        public async Task SetProgramSettingsAsync(Program program)
        {
            try
            {
                // The Program is passed straight through without conversion, and
                // GetProgramSettingsAsync returns the device's Program the same way.
                await _decisionApi.SetProgramSettingsAsync(program);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<Program> GetProgramSettingsAsync()
        {
            try
            {
                return await _decisionApi.GetProgramSettingsAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        #endregion

        #region GlobalRoom
        /// <inheritdoc />
        public async Task SetGlobalRoomSettingsAsync(HealthboxGoGlobalRoomRequest globalRoomRequest)
        {
            try
            {
                // Sends the caller's full room request unchanged, so any member the caller leaves
                // at its default goes out as that default.
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<GlobalRoomSettings> GetGlobalRoomSettingsAsync()
        {
            try
            {
                // The room-settings response is returned directly as GlobalRoomSettings. The
                // minimum, nominal and stop-flow getters each read their single field from this
                // same call.
                return await _decisionApi.GetRoomSettingsAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }


        #endregion

        /// <inheritdoc />
        public async Task SetBoostSettingsAsync(BoostRequest boost)
        {
            try
            {
                // The boost request is sent as given, while the read side below maps the device
                // response.
                await _decisionApi.SetBoostSettingsAsync(boost);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<BoostResponse> GetBoostSettingsAsync()
        {
            try
            {
                var response = await _decisionApi.GetBoostSettingsAsync();
                // Mapped through AutoMapper into BoostResponse, as GetDecisionSettingsAsync does
                // for decision settings.
                return _mapper.Map<BoostResponse>(response);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        #region CO2 and VOC and RH settings
        /// <inheritdoc />
        public async Task SetDemandSettingsAsync(DemandRequest demandRequest)
        {
            try
            {
                // Null members are left out of the intermediate JSON and unknown members are
                // ignored on read-back. The posted copy therefore holds the caller's non-null
                // members, plus whatever defaults DemandRequest's constructor assigns.
                var settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                };
                var contentJson = JsonConvert.SerializeObject(demandRequest, Formatting.Indented, settings);
                var postBody = JsonConvert.DeserializeObject<DemandRequest>(contentJson, settings);

                await _decisionApi.SetDemandSettingsAsync(postBody);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<DemandResponse> GetDemandSettingsAsync()
        {
            try
            {
                // Returned as received, covering the CO2, VOC and humidity demand settings in one
                // response.
                return await _decisionApi.GetDemandSettingsAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc/>
        public async Task SetCo2StaticAsync(DemandRequest demandRequest)
        {
            try
            {
                // Unlike SetDemandSettingsAsync, the request is sent without the JSON round trip.
                // ConfigureAwait(false) lets the continuation run off the captured context.
                // SetVocDynamicAsync below does exactly the same, so the two differ only in name.
                await _decisionApi.SetDemandSettingsAsync(demandRequest).ConfigureAwait(false);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc/>
        public async Task SetVocDynamicAsync(DemandRequest demandRequest)
        {
            try
            {
                await _decisionApi.SetDemandSettingsAsync(demandRequest).ConfigureAwait(false);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc/>
        public async Task SetRelativeHumidityStaticAsync(string staticJsonString)
        {
            // The string is parsed before the try, so malformed JSON throws a Json.NET exception
            // to the caller rather than SdkException. Only RelativeHumidity.Static is filled in
            // the demand request, and it is sent without a round trip.
            var demandRequest = new DemandRequest()
            {
                RelativeHumidity = new RelativeHumidity()
                {
                    Static = JsonConvert.DeserializeObject<Static>(staticJsonString)
                }
            };


            try
            {
                await _decisionApi.SetDemandSettingsAsync(demandRequest);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<List<DefaultNominalResponse>> GetDefaultNominalFlowRates()
        {
            try
            {
                // The list of default nominal flow rates is returned as received.
                return await _decisionApi.GetDefaultNominalFlowRates();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetSensorPresetsAsync(SensitivityEnum sensitivity)
        {
            try
            {
                // Sends a single preset entry for the "rh" sensor type, with the enum's underlying
                // integer as its sensitivity. Presets for other sensor types are not included in
                // the body.
                var body = new List<SensorPresetsRequest>
                {
                    new SensorPresetsRequest()
                    {
                        SensorType = "rh",
                        Sensitivity = (int) sensitivity,
                    },
                };

                await _decisionApi.SetSensorPresetsAsync(body);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<SensorPresetsResponse> GetSensorPresetsAsync()
        {
            try
            {
                var response = await _decisionApi.GetSensorPresetsAsync();
                // List.Find returns the first entry whose SensorType is exactly "rh", or null when
                // there is none, so callers must allow a null result.
                return response.Find(s => s.SensorType == "rh");
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        #endregion

        #region HB Breeze settings

        /// <inheritdoc />
        public async Task<BreezeSettings> GetDecisionBreezeAsync()
        {
            try
            {
                // Breeze settings pass through unchanged in both directions, with no mapping on
                // read or write.
                return await _decisionApi.GetDecisionBreezeAsync();
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionBreezeAsync(BreezeSettings breezeSettings)
        {
            try
            {
                await _decisionApi.SetDecisionBreezeAsync(breezeSettings);
            }
            catch (Refit.ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        #endregion
    }
}
