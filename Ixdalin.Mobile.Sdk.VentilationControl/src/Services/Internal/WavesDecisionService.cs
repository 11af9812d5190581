/*
 * Wraps a REST client for the device's decision endpoints and exposes get and set operations for
 * room, silent, program, boost, demand and breeze settings. The constructor builds an AutoMapper
 * mapper from MappingProfile and creates the API client from the IP address and API key. Both are
 * read-only and shared by every method. Each method makes one API call, sometimes after building
 * or reshaping a request object, and turns Refit's ApiException into SdkException<string> carrying
 * the request, HTTP method, status code and reason phrase. Several setters send a
 * WavesGlobalRoomRequest with a single field populated, so one room-settings endpoint serves
 * minimum, nominal, profile, type and stop-flow changes.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    /// WavesDecisionService
    /// </summary>
    /// <seealso cref="IWavesDecisionService" />
    internal class WavesDecisionService : IWavesDecisionService, IVentilationDecisionService
    {
        /// <summary>
        /// These are fallback times used only by GetSilentSettingsAsync, when Monday's schedule is
        /// missing, empty or lacks a silent or non-silent entry.
        /// </summary>
        private const string SILENTTIMEON = "22:00:00";
        private const string SILENTTIMEOFF = "08:00:00";

        /// <summary>
        /// This is created once in the constructor and used by every method, so all calls go to the
        /// same configured device address and key.
        /// </summary>
        private readonly IWavesDecisionApi _decisionApi;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="WavesDecisionService"/> class.
        /// </summary>
        /// <param name="httpClientFactory">The http client factory.</param>
        /// <param name="ip">The ip.</param>
        /// <param name="apikey">The apikey.</param>
        public WavesDecisionService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            // The configuration holds only MappingProfile, so the Map calls for DecisionSettings
            // and BoostResponse depend entirely on the mappings that profile defines.
            var config = new MapperConfiguration(mc =>
            {
                mc.AddProfile(new MappingProfile());
            });

            _mapper = config.CreateMapper();
            // ApiKey is an empty string when the caller omits it; the IP and key reach the factory
            // inside an ESPApiConfiguration.
            _decisionApi = EspRestServiceFactory.CreateClient<IWavesDecisionApi>(httpClientFactory, new ESPApiConfiguration { IpAddress = ip, ApiKey = apikey });
        }

        /// <inheritdoc />
        public async Task SetDecisionSettingsAsync(WavesDecisionSettingsRequest decisionSettingsRequest)
        {
            try
            {
                // This round-trips the request through JSON, so the object sent is a fresh copy
                // holding only what Json.NET writes out and reads back for this type;
                // Formatting.Indented changes whitespace only.
                var settings = JsonConvert.DeserializeObject<WavesDecisionSettingsRequest>(JsonConvert.SerializeObject(decisionSettingsRequest, Formatting.Indented));
                await _decisionApi.SetDecisionSettingsAsync(settings);
            }
            catch (ApiException ex)
            {
                // Only Refit's ApiException is rewrapped; any other exception thrown by the call,
                // such as a network failure, passes to the caller unchanged.
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetMinimumFlowRateAsync(double minimum)
        {
            // Only Minimum is assigned; every other field of the request keeps its default value
            // in the object sent to the room-settings endpoint.
            WavesGlobalRoomRequest globalRoomRequest = new WavesGlobalRoomRequest
            {
                Minimum = minimum
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<double> GetMinimumFlowRateAsync()
        {
            try
            {
                // This reads the whole room-settings object and returns just its Minimum value.
                var roomResponse = await _decisionApi.GetRoomSettingsAsync();
                return roomResponse.Minimum;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<bool> GetStopFlowDecisionControl()
        {
            try
            {
                var roomResponse = await _decisionApi.GetRoomSettingsAsync();
                // If the response has no stop-flow section, StopFlowDecisionControl is null and
                // this dereference throws NullReferenceException, which the catch below reports as
                // StopFlowNotAvailableException.
                return roomResponse.StopFlowDecisionControl.Enable;
            }
            catch (NullReferenceException ex)
            {
                throw new StopFlowNotAvailableException<string>(ex.Message);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetStopFlowDecisionControl(bool enable)
        {
            try
            {
                // Unlike the other single-field setters, the request is built inside the try.
                // EnableResponse doubles as the payload type for the stop-flow flag.
                WavesGlobalRoomRequest globalRoomRequest = new WavesGlobalRoomRequest
                {
                    StopFlowDecisionControl = new EnableResponse { Enable = enable }
                };

                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetNominalFlowRateAsync(double nominal)
        {
            WavesGlobalRoomRequest globalRoomRequest = new WavesGlobalRoomRequest
            {
                Nominal = nominal
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<double> GetNominalFlowRateAsync()
        {
            try
            {
                // As with the minimum getter, the full room settings are fetched and only Nominal
                // is returned.
                var roomResponse = await _decisionApi.GetRoomSettingsAsync();
                return roomResponse.Nominal;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionRoomProfileAsync(int profile)
        {
            // The profile number goes through unchecked; any range rule is left to the device.
            WavesGlobalRoomRequest globalRoomRequest = new WavesGlobalRoomRequest
            {
                Profile = profile
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionRoomTypeAsync(RoomType type)
        {
            // This converts between enums by name: type.ToString() is parsed as a
            // WavesRoomTypesEnum member. A RoomType name with no matching member makes Enum.Parse
            // throw ArgumentException here, outside the try, so it is not wrapped.
            WavesGlobalRoomRequest globalRoomRequest = new WavesGlobalRoomRequest
            {
                Type = (WavesRoomTypesEnum)Enum.Parse(typeof(WavesRoomTypesEnum), type.ToString())
            };

            try
            {
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<DecisionSettings> GetDecisionSettingsAsync()
        {
            try
            {
                var response = await _decisionApi.GetDecisionSettingsAsync();
                // The raw API result is turned into the public DecisionSettings model using the
                // MappingProfile rules.
                var result = _mapper.Map<DecisionSettings>(response);

                return result;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<CddResponse> GetCddVersionAsync()
        {
            try
            {
                // The response is returned as received, with no mapping.
                return await _decisionApi.GetCddVersionAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<List<ProfileResponse>> GetProfilesAsync()
        {
            try
            {
                return await _decisionApi.GetProfilesAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetSilentSettingsAsync(SilentSettings silentSettings)
        {
            try
            {
                // The silent entry starts silence at SilentTimeOn, and the normal entry below ends
                // it at SilentTimeOff. For example, with On "22:00:00" and Off "08:00:00", each
                // day becomes [silent 22:00:00, normal 08:00:00].
                SilentDayParameters silentDay = new SilentDayParameters
                {
                    Silent = true,
                    Time = silentSettings.SilentTimeOn
                };

                SilentDayParameters normalDay = new SilentDayParameters()
                {
                    Silent = false,
                    Time = silentSettings.SilentTimeOff
                };

                // One list instance is assigned to all seven days, so every day gets an identical
                // two-entry schedule.
                List<SilentDayParameters> fullWeek = new List<SilentDayParameters>()
                {
                    silentDay,
                    normalDay
                };

                var silentRequest = new Silent
                {
                    Enable = silentSettings.Enable,
                    Reduction = silentSettings.Reduction,
                    Monday = fullWeek,
                    Tuesday = fullWeek,
                    Wednesday = fullWeek,
                    Thursday = fullWeek,
                    Friday = fullWeek,
                    Saturday = fullWeek,
                    Sunday = fullWeek
                };

                await _decisionApi.SetSilentSettingsAsync(silentRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<SilentSettings> GetSilentSettingsAsync()
        {
            // This initial value is replaced in both branches below, so it is never returned as
            // is.
            SilentSettings silentSettings = new SilentSettings();
            try
            {
                var silentResponse = await _decisionApi.GetSilentSettingsAsync();

                // Only Monday is read back, matching the setter's identical week. A null Monday
                // makes ?.Count null, and null > 0 is false, so the else branch runs. For example,
                // Monday [{Silent=false, Time="07:30:00"}] yields On "22:00:00" and Off
                // "07:30:00".
                if (silentResponse.Monday?.Count > 0)
                {
                    silentSettings = new SilentSettings
                    {
                        Enable = silentResponse.Enable,
                        Reduction = silentResponse.Reduction,
                        SilentTimeOn = silentResponse.Monday?.FirstOrDefault(x => x.Silent.Equals(true))?.Time ?? SILENTTIMEON,
                        SilentTimeOff = silentResponse.Monday?.FirstOrDefault(x => x.Silent.Equals(false))?.Time ?? SILENTTIMEOFF
                    };
                }
                else
                {
                    // When Monday is empty or missing, Enable and Reduction still come from the
                    // response, and both times fall back to the constants.
                    silentSettings = new SilentSettings
                    {
                        Enable = silentResponse.Enable,
                        Reduction = silentResponse.Reduction,
                        SilentTimeOn = SILENTTIMEON,
                        SilentTimeOff = SILENTTIMEOFF
                    };
                }

                return silentSettings;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetProgramSettingsAsync(Program program)
        {
            try
            {
                // The program is sent unchanged; no per-day validation happens here.
                await _decisionApi.SetProgramSettingsAsync(program);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<Program> GetProgramSettingsAsync()
        {
            try
            {
                return await _decisionApi.GetProgramSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetGlobalRoomSettingsAsync(WavesGlobalRoomRequest globalRoomRequest)
        {
            try
            {
                // The caller's request is sent as is, so any combination of fields can change in
                // one call, unlike the single-field setters above.
                await _decisionApi.SetRoomSettingsAsync(globalRoomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<GlobalRoomSettings> GetGlobalRoomSettingsAsync()
        {
            try
            {
                // The API result is returned directly as GlobalRoomSettings, without the mapper.
                return await _decisionApi.GetRoomSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetRoomTypeAsync(WavesRoomTypesEnum wavesRoomTypesEnum)
        {
            try
            {
                // This uses the API's dedicated SetRoomTypeAsync call, whereas
                // SetDecisionRoomTypeAsync sends the type through SetRoomSettingsAsync.
                var roomRequest = new WavesGlobalRoomRequest { Type = wavesRoomTypesEnum };
                await _decisionApi.SetRoomTypeAsync(roomRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetBoostSettingsAsync(BoostRequest boost)
        {
            try
            {
                await _decisionApi.SetBoostSettingsAsync(boost);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<BoostResponse> GetBoostSettingsAsync()
        {
            try
            {
                var response = await _decisionApi.GetBoostSettingsAsync();
                // The returned object is a new BoostResponse built by the mapper from the API
                // result, not the deserialized response itself.
                var result = _mapper.Map<BoostResponse>(response);

                return result;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDemandSettingsAsync(DemandRequest demandRequest)
        {
            try
            {
                // NullValueHandling.Ignore drops null members from the JSON, so they stay unset on
                // the copy. MissingMemberHandling.Ignore keeps JSON members without a matching
                // property from throwing.
                JsonSerializerSettings settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                };

                string s = JsonConvert.SerializeObject(demandRequest, Formatting.Indented, settings);
                // The copy, not the caller's instance, is what reaches the API.
                var request = JsonConvert.DeserializeObject<DemandRequest>(s, settings);
                await _decisionApi.SetDemandSettingsAsync(request);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<DemandResponse> GetDemandSettingsAsync()
        {
            try
            {
                return await _decisionApi.GetDemandSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetCo2StaticAsync(DemandRequest demandRequest)
        {
            try
            {
                // Unlike SetDemandSettingsAsync, there is no JSON round-trip: the caller's request
                // goes straight to the demand endpoint. ConfigureAwait(false) lets the
                // continuation and catch run without the captured context.
                await _decisionApi.SetDemandSettingsAsync(demandRequest).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetVocDynamicAsync(DemandRequest demandRequest)
        {
            try
            {
                // The body matches SetCo2StaticAsync. Nothing restricts the request to VOC
                // content; whatever the DemandRequest holds is sent.
                await _decisionApi.SetDemandSettingsAsync(demandRequest).ConfigureAwait(false);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetRelativeHumidityStaticAsync(string staticJsonString)
        {
            // staticJsonString is deserialized before the try, so malformed JSON throws a Json.NET
            // exception that is not turned into SdkException. Only RelativeHumidity.Static is set
            // on the request.
            var demandRequest = new DemandRequest()
            {
                RelativeHumidity = new RelativeHumidity
                {
                    Static = JsonConvert.DeserializeObject<Static>(staticJsonString)
                }
            };

            try
            {
                await _decisionApi.SetDemandSettingsAsync(demandRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<List<DefaultNominalResponse>> GetDefaultNominalFlowRates()
        {
            try
            {
                // The list of default nominal rates is returned exactly as the API deserialized
                // it.
                return await _decisionApi.GetDefaultNominalFlowRates();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task<BreezeSettings> GetDecisionBreezeAsync()
        {
            try
            {
                // The breeze settings are returned without mapping; they are the same type the
                // setter below accepts.
                return await _decisionApi.GetDecisionBreezeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }

        /// <inheritdoc />
        public async Task SetDecisionBreezeAsync(BreezeSettings breezeSettings)
        {
            try
            {
                // The breeze settings are passed through unchanged, so a value read by
                // GetDecisionBreezeAsync can be edited and sent back.
                await _decisionApi.SetDecisionBreezeAsync(breezeSettings);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage,
                    ex.HttpMethod,
                    ex.StatusCode,
                    ex.ReasonPhrase);
            }
        }
    }
}
