/*
 * Wraps the device's constellation REST endpoints for the SDK: settings, address, legislation
 * country, sensor and actuator lists, firmware version and live readings. Each call builds a fresh
 * typed client through ConnectToConstellationApi from the factory and connection info stored by
 * the constructor, and nothing is cached between calls. Refit's ApiException is rethrown as
 * SdkException<string>; GetWarrantyAsync gets the same result by going through
 * GetGlobalConstellationSettingsAsync. Setters either send a caller's request or build a
 * GlobalConstellationRequest with only a few fields filled. Getters return the API result as is,
 * pass it through the AutoMapper mapper, or pick out single values. GetLiveDataAsync merges the
 * sensor list, the actuator list and a nominal flow rate from WavesDecisionService into one flat
 * list of SensorInfoResponse entries.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Net.Http;
    using System.Threading.Tasks;
    using AutoMapper;
    using Newtonsoft.Json;
    using Refit;
    using Ixdalin.Mobile.Sdk.Core.Exceptions;
    using Ixdalin.Mobile.Sdk.VentilationControl.Client;
    using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
    using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// Rest calls to configure the Constellation module and retrieve actual indoor information.
    /// </summary>
    internal class ConstellationService : IConstellationService
    {
        /// <summary>
        /// Built once per instance from MappingProfile and used by
        /// GetGlobalConstellationSettingsAsync and SetSenseGlobalConstellationSettingsAsync.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Handed to ESPRestServiceFactory on every call, so the address and key are fixed for the
        /// life of the instance.
        /// </summary>
        private readonly ESPApiConfiguration _connectionInfo;
        /// <summary>
        /// Kept for two uses: building the constellation client on each call, and building a
        /// WavesDecisionService inside GetLiveDataAsync.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// The raw address and key are kept alongside _connectionInfo so GetLiveDataAsync can pass
        /// them to the WavesDecisionService constructor.
        /// </summary>
        private readonly string _ip;
        private readonly string _apikey;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstellationService"/> class.
        /// </summary>
        /// <param name="httpClientFactory">The factory to build a HttpClient.</param>
        /// <param name="ip">The ip address of the device.</param>
        /// <param name="apikey">The authorization key to access the device.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Optional parameter may be used in a future implementation")]
        protected internal ConstellationService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            // Each instance builds its own mapper configuration rather than sharing one.
            MapperConfiguration config = new (mc => mc.AddProfile(new MappingProfile()));
            _mapper = config.CreateMapper();
            // When the caller omits apikey, the empty string default is what goes into the
            // connection info.
            _connectionInfo = new ESPApiConfiguration()
            {
                IpAddress = ip,
                ApiKey = apikey,
            };
            _httpClientFactory = httpClientFactory;
            _ip = ip;
            _apikey = apikey;
        }

        /// <summary>
        /// Get Warranty.
        /// </summary>
        /// <returns>The warranty information of the device.</returns>
        public async Task<string> GetWarrantyAsync()
        {
            // No try block is needed here because GetGlobalConstellationSettingsAsync already
            // turns ApiException into SdkException; a null Warranty in the mapped response throws
            // NullReferenceException instead.
            var response = await this.GetGlobalConstellationSettingsAsync();
            return response.Warranty.Value;
        }

        /// <summary>
        /// Set country.
        /// </summary>
        /// <param name="countryCode">the countrycode.</param>
        /// <returns>A task.</returns>
        public async Task SetCountryAsync(string countryCode)
        {
            // Only Country is filled, with an empty unit, and the other request properties keep
            // their defaults.
            var constellationGlobalRequest = new GlobalConstellationRequest
            {
                Country = new() { Unit = string.Empty, Value = countryCode },
            };

            // The same wrapping is used throughout the class, so callers see SdkException<string>
            // instead of Refit's ApiException.
            try
            {
                // The API result is discarded; success means only that the call finished without
                // an exception.
                _ = await this.ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(constellationGlobalRequest);
            }
            catch (ApiException ex)
            {
                // The SDK exception is built from the request message, HTTP method, status code
                // and reason phrase taken from the ApiException.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set Constellation Settings.
        /// </summary>
        /// <param name="constellationRequest">ConstellationRequest for device settings.</param>
        /// <returns>A task.</returns>
        public async Task SetConstellationSettingsAsync(ConstellationRequest constellationRequest)
        {
            try
            {
                // The caller's request goes to the device unchanged, with no mapping step.
                _ = await this.ConnectToConstellationApi().SetConstellationSettingsAsync(constellationRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set Address Country, Zip-code, City, Street.
        /// </summary>
        /// <param name="countrycode">The country.</param>
        /// <param name="city">The city.</param>
        /// <param name="postalCode">The postalcode.</param>
        /// <param name="street">The street.</param>
        /// <returns>A task.</returns>
        public async Task SetAddressAsync(string countrycode = "", string city = "", string postalCode = "", string street = "")
        {
            // All four address fields are sent together with empty units. Because every parameter
            // defaults to an empty string, an omitted argument still sends that field with an
            // empty value.
            var constellationGlobalRequest = new GlobalConstellationRequest
            {
                Country = new() { Unit = string.Empty, Value = countrycode },
                City = new() { Unit = string.Empty, Value = city },
                Street = new() { Unit = string.Empty, Value = street },
                PostalCode = new() { Unit = string.Empty, Value = postalCode },
            };

            try
            {
                _ = await this.ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(constellationGlobalRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the address of the device.
        /// </summary>
        /// <returns>The address response.</returns>
        public async Task<AddressResponse> GetAddressAsync()
        {
            try
            {
                // The raw API response is read here without the mapper, unlike
                // GetGlobalConstellationSettingsAsync.
                var globalConstellationResponse = await this.ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                // Copies the four address values. If any of the City, Country, PostalCode or
                // Street objects is null, this throws NullReferenceException, which the
                // ApiException handler does not catch.
                return new ()
                {
                    City = globalConstellationResponse.City.Value,
                    Country = globalConstellationResponse.Country.Value,
                    PostalCode = globalConstellationResponse.PostalCode.Value,
                    Street = globalConstellationResponse.Street.Value,
                };
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set Legislation Countrycode.
        /// </summary>
        /// <param name="countryCode">The countrycode.</param>
        /// <returns>A task.</returns>
        public async Task SetLegislationCountryCodeAsync(string countryCode = "")
        {
            try
            {
                // Only LegislationCountry is set, and countryCode defaults to an empty string when
                // it is omitted.
                var constellationGlobalRequest = new GlobalConstellationRequest
                {
                    LegislationCountry = new() { Unit = string.Empty, Value = countryCode },
                };

                _ = await this.ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(constellationGlobalRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the Legislation Country code.
        /// </summary>
        /// <returns>A string.</returns>
        public async Task<string> GetLegislationCountryCodeAsync()
        {
            try
            {
                var constellationGlobalResponse = await this.ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                // Only the value string is returned, and the unit is dropped.
                return constellationGlobalResponse.LegislationCountry.Value;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get a list of all Constellation module settings.
        /// </summary>
        /// <returns>Constellation module Settings.</returns>
        public async Task<ConstellationResponse> GetConstellationSettingsAsync()
        {
            try
            {
                // The device response is returned directly with no mapping.
                return await this.ConnectToConstellationApi().GetConstellationSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get Constellation global settings.
        /// </summary>
        /// <returns>Constellation Global Settings.</returns>
        public async Task<GlobalConstellationResponse> GetGlobalConstellationSettingsAsync()
        {
            try
            {
                var constellationGlobalResponse = await this.ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                // The response goes through the mapper here, while
                // GetSenseGlobalConstellationSettingsAsync returns the same API call's result as
                // is.
                return _mapper.Map<GlobalConstellationResponse>(constellationGlobalResponse);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get Constellation surrounding room constellation settings.
        /// </summary>
        /// <returns>Constellation Room Type.</returns>
        public async Task<RoomZeroConstellationResponse> GetRoomTypeAsync()
        {
            try
            {
                // The device response is returned directly.
                return await ConnectToConstellationApi().GetRoomTypeAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the list of sensors.
        /// </summary>
        /// <returns>A sensor response.</returns>
        public async Task<SensorDictionaryResponse> GetSensorListAsync()
        {
            try
            {
                // This is the same sensor call that GetLiveDataAsync flattens into
                // SensorInfoResponse entries.
                return await this.ConnectToConstellationApi().GetSensorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the firmware version of the constellation step.
        /// </summary>
        /// <returns>A version object containing the firmware version of the constellation module.</returns>
        public async Task<Version> GetFirmwareVersion()
        {
            try
            {
                var response = await this.ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                // new Version parses a dotted string, so "2.1.0" gives Major 2, Minor 1 and Build
                // 0. A single component such as "2" throws ArgumentException, and non-numeric
                // parts throw FormatException. Neither is caught here.
                return new Version(response.FirmwareVersion.Value);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the Actuator list.
        /// </summary>
        /// <returns>An actuator response.</returns>
        public async Task<ActuatorZeroResponse> GetActuatorListAsync()
        {
            try
            {
                // The device response is returned directly; GetLiveDataAsync also reads it to
                // build the airflow entry.
                return await ConnectToConstellationApi().GetActuatorListAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set the Constellation Global Settings.
        /// </summary>
        /// <param name="globalConstellationRequest">The constellation global settings request.</param>
        /// <returns>A task.</returns>
        public async Task SetGlobalConstellationSettingsAsync(GlobalConstellationRequest globalConstellationRequest)
        {
            try
            {
                // The request is sent as given, while SetSenseGlobalConstellationSettingsAsync
                // first passes it through the mapper.
                _ = await this.ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(globalConstellationRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the livedata from the device.
        /// </summary>
        /// <returns>A list of sensorobjects.</returns>
        public async Task<List<SensorInfoResponse>> GetLiveDataAsync()
        {
            // The list gets the airflow entry first, when there is one, followed by the sensors in
            // the order of liveDataResponse.Values.
            var sensorList = new List<SensorInfoResponse>();

            try
            {
                // One client instance serves both requests in this method.
                var device = ConnectToConstellationApi();

                // The sensors are requested before the actuator, and the second request starts
                // only after the first one completes.
                var liveDataResponse = await device.GetSensorListAsync();
                var actuatorZero = await device.GetActuatorListAsync();

                // The null check comes after both requests, so a null sensor result still costs
                // the actuator round trip. This exception is not an ApiException, so it passes
                // through the handler without being wrapped.
                if (liveDataResponse == null)
                {
                    throw new NullReferenceException("The device returned a null response for sensors.");
                }

                // A null actuator response adds no airflow entry, and the sensors are still
                // processed.
                if (actuatorZero != null)
                {
                    // The name is compared exactly as a case-sensitive string, so any other
                    // actuator name adds no airflow entry.
                    if (actuatorZero.Actuator.Name == "fan controller")
                    {
                        // The helper service uses the same factory, address and key as this
                        // instance.
                        var wavesDecisionService = new WavesDecisionService(_httpClientFactory, _ip, _apikey);
                        var nominalFlowRate = await wavesDecisionService.GetNominalFlowRateAsync();
                        // By default the raw flow rate string is reported under the "pct" unit.
                        var parameters = new Dictionary<string, (string unit, string value)>
                        {
                            { "fancontroller", ("pct", actuatorZero.Actuator.Parameter.FlowRate.Value) },
                        };

                        // A nominal rate of zero keeps the raw value and avoids dividing by zero.
                        // Otherwise the flow becomes a percentage of nominal: "90" with a nominal
                        // rate of 180 gives 90 * 100.0 / 180 = 50, reported as "50". double.Parse
                        // and ToString use the invariant culture, and a non-numeric FlowRate throws
                        // FormatException.
                        if (nominalFlowRate != 0)
                        {
                            // A new dictionary replaces the default one, keeping the same key and
                            // unit but holding the computed percentage.
                            parameters = new Dictionary<string, (string unit, string value)>
                            {
                                { "fancontroller", ("pct", ((double.Parse(actuatorZero.Actuator.Parameter.FlowRate.Value, CultureInfo.InvariantCulture) * 100.0 / nominalFlowRate).ToString(CultureInfo.InvariantCulture))) },
                            };
                        }

                        // The airflow entry is always marked active with a fixed name and type,
                        // and none of these are taken from the actuator.
                        var tmp = new SensorInfoResponse()
                        {
                            Active = true,
                            SensorName = "airflow",
                            SensorType = Core.Models.SensorType.Airflow,
                            Parameters = parameters,
                        };
                        sensorList.Add(tmp);
                    }
                }

                // Each entry's SensorType string picks a case. With no default branch, types other
                // than the seven listed are left out of the result.
                foreach (var value in liveDataResponse.Values)
                {
                    switch (value.SensorType)
                    {
                        case "temp":
                            // Each case casts to its concrete response type, so an object that
                            // does not match its SensorType string throws InvalidCastException.
                            // The null-conditional reads turn a missing parameter into a (null,
                            // null) tuple.
                            var temperatureResponse = (ConstellationSensorTemperatureResponse)value;
                            var temperatureParams = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "temperature", (temperatureResponse.Parameter.Temperature?.Unit, temperatureResponse.Parameter.Temperature?.Value) },
                            };

                            var sensorTmp = new SensorInfoResponse()
                            {
                                Active = temperatureResponse.Active,
                                SensorName = temperatureResponse.SensorName,
                                SensorType = temperatureResponse.SensorType.GetValueFromDescription<Core.Models.SensorType>(),
                                Parameters = temperatureParams,
                            };
                            sensorList.Add(sensorTmp);
                            break;
                        case "rh":
                            // The same shape as the temperature case, with the value stored under
                            // the key "humidity".
                            var humidityResponse = (ConstellationSensorRelativeHumidityResponse)value;
                            var humidityParams = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "humidity", (humidityResponse.Parameter.Humidity?.Unit, humidityResponse.Parameter.Humidity?.Value) },
                            };

                            var sensorHum = new SensorInfoResponse()
                            {
                                Active = humidityResponse.Active,
                                SensorName = humidityResponse.SensorName,
                                SensorType = humidityResponse.SensorType.GetValueFromDescription<Core.Models.SensorType>(),
                                Parameters = humidityParams,
                            };
                            sensorList.Add(sensorHum);
                            break;
                        case "co2":
                            // The CO2 reading is stored under the key "concentration", not "co2".
                            var co2Response = (ConstellationSensorCo2Response)value;
                            var co2Params = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "concentration", (co2Response.Parameter.Co2?.Unit, co2Response.Parameter.Co2?.Value) },
                            };

                            var sensorco2 = new SensorInfoResponse()
                            {
                                Active = co2Response.Active,
                                SensorName = co2Response.SensorName,
                                SensorType = co2Response.SensorType.GetValueFromDescription<Core.Models.SensorType>(),
                                Parameters = co2Params,
                            };
                            sensorList.Add(sensorco2);
                            break;
                        case "avoc":
                            // Two parameters are reported together. SensorType is set directly to
                            // AirQuality rather than being converted from the "avoc" string.
                            var AVOCResponse = (ConstellationSensorAvocResponse)value;
                            var avocParams = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "raw", (AVOCResponse.Parameter.Raw?.Unit, AVOCResponse.Parameter.Raw?.Value) },
                                { "voc_calc_embedded", (AVOCResponse.Parameter.VocCalcEmbedded?.Unit, AVOCResponse.Parameter.VocCalcEmbedded?.Value) },
                            };

                            var avocTmp = new SensorInfoResponse()
                            {
                                Active = AVOCResponse.Active,
                                SensorName = AVOCResponse.SensorName,
                                SensorType = Core.Models.SensorType.AirQuality,
                                Parameters = avocParams,
                            };
                            sensorList.Add(avocTmp);
                            break;
                        case "light":
                            // The single lux reading goes under the key "lux", and the type comes
                            // from the description lookup.
                            var lightResponse = (ConstellationSensorLightResponse)value;
                            var lightParams = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "lux", (lightResponse.Parameter.Lux?.Unit, lightResponse.Parameter.Lux?.Value) },
                            };

                            var lighttemp = new SensorInfoResponse()
                            {
                                Active = lightResponse.Active,
                                SensorName = lightResponse.SensorName,
                                SensorType = lightResponse.SensorType.GetValueFromDescription<Core.Models.SensorType>(),
                                Parameters = lightParams,
                            };
                            sensorList.Add(lighttemp);
                            break;
                        case "sound":
                            var soundResponse = (ConstellationSensorNoiseResponse)value;
                            // All three sound readings share one entry, and each of them may be
                            // (null, null) on its own.
                            var soundParams = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "maximum", (soundResponse.Parameter.Maximum?.Unit, soundResponse.Parameter.Maximum?.Value) },
                                { "minimum", (soundResponse.Parameter.Minimum?.Unit, soundResponse.Parameter.Minimum?.Value)  },
                                { "level", (soundResponse.Parameter.Level?.Unit, soundResponse.Parameter.Level?.Value) },
                            };

                            var soundTmp = new SensorInfoResponse()
                            {
                                Active = soundResponse.Active,
                                SensorName = soundResponse.SensorName,
                                SensorType = soundResponse.SensorType.GetValueFromDescription<Core.Models.SensorType>(),
                                Parameters = soundParams,
                            };
                            sensorList.Add(soundTmp);
                            break;
                        case "dust":
                            // One dust sensor becomes three entries, each with one parameter and
                            // its own SensorType. A sensor named "s1" yields "s1_1.0", "s1_2.5"
                            // and "s1_10", and all three share its Active flag.
                            var pmResponse = (ConstellationSensorDustResponse)value;
                            var pm1_0Params = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "pm1_0", (pmResponse.Parameter.Pm1_0?.Unit, pmResponse.Parameter.Pm1_0?.Value) },
                            };

                            var PM1_0Tmp = new SensorInfoResponse()
                            {
                                Active = pmResponse.Active,
                                SensorName = pmResponse.SensorName + "_1.0",
                                SensorType = Core.Models.SensorType.Pm1_0,
                                Parameters = pm1_0Params,
                            };
                            sensorList.Add(PM1_0Tmp);

                            var pm2_5Params = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "pm2_5", (pmResponse.Parameter.Pm2_5?.Unit, pmResponse.Parameter.Pm2_5?.Value) },
                            };

                            var PM2_5Tmp = new SensorInfoResponse()
                            {
                                Active = pmResponse.Active,
                                SensorName = pmResponse.SensorName + "_2.5",
                                SensorType = Core.Models.SensorType.Pm2_5,
                                Parameters = pm2_5Params,
                            };
                            sensorList.Add(PM2_5Tmp);

                            var pm10Params = new Dictionary<string, (string? unit, string? value)>
                            {
                                { "pm10", (pmResponse.Parameter.Pm10?.Unit, pmResponse.Parameter.Pm10?.Value) },
                            };

                            var PM10Tmp = new SensorInfoResponse()
                            {
                                Active = pmResponse.Active,
                                SensorName = pmResponse.SensorName + "_10",
                                SensorType = Core.Models.SensorType.Pm10,
                                Parameters = pm10Params,
                            };
                            sensorList.Add(PM10Tmp);
                            break;
                    }
                }

                // An empty sensor dictionary with no fan controller gives an empty list, not null.
                return sensorList;
            }
            catch (ApiException ex)
            {
                // Only ApiException is wrapped here. NullReferenceException, InvalidCastException
                // and FormatException raised above reach the caller unchanged.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the Sense constellation settings.
        /// </summary>
        /// <returns>SenseConstellationSettings.</returns>
        public async Task<GlobalConstellationResponse> GetSenseGlobalConstellationSettingsAsync()
        {
            try
            {
                // The API result is returned without the mapper step that
                // GetGlobalConstellationSettingsAsync applies.
                return await this.ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set the Sense constellation settings.
        /// </summary>
        /// <param name="senseGlobalConstellationRequest">The Sense Global constellation request.</param>
        /// <returns>A task.</returns>
        public async Task SetSenseGlobalConstellationSettingsAsync(GlobalConstellationRequest senseGlobalConstellationRequest)
        {
            try
            {
                // The caller's request is mapped onto a GlobalConstellationRequest through
                // MappingProfile, and the mapped object is what gets sent.
                var mappedRequest = _mapper.Map<GlobalConstellationRequest>(senseGlobalConstellationRequest);
                JsonConvert.SerializeObject(mappedRequest);

                _ = await this.ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(mappedRequest);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get constellation instance.
        /// </summary>
        /// <returns>Constellation Service instance.</returns>
        private IConstellationApi ConnectToConstellationApi()
        {
            // A new client is created for each call from the stored factory and connection info,
            // so no client state carries over between methods.
            return ESPRestServiceFactory.CreateClient<IConstellationApi>(_httpClientFactory, _connectionInfo);
        }
    }
}
