/*
 * Wraps the device's constellation REST endpoints for a ventilation unit. These cover reading and
 * writing global settings such as country, address, legislation country and warranty; reading
 * sensors, actuators, room type and firmware version; and building a flat live-data sensor list.
 * Every public method reaches the device through ConnectToConstellationApi, which makes a fresh
 * client from the same connection settings, then awaits one or two endpoint calls and reshapes the
 * result. A Refit.ApiException from those calls is rethrown as SdkException<string> carrying the
 * request, method, status and reason, while other exceptions pass through unchanged. The
 * AutoMapper instance built in the constructor is used only where a response or request is mapped
 * rather than passed straight through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    /// ConstellationService
    /// </summary>
    internal class ConstellationService : IConstellationService
    {
        /// <summary>
        /// Built from MappingProfile in the constructor. GetGlobalConstellationSettingsAsync uses
        /// it to map the device response, and SetSenseGlobalConstellationSettingsAsync uses it to
        /// map the outgoing request.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Holds the IP address and API key that ConnectToConstellationApi hands to the client
        /// factory on every call. It is set once and never changed.
        /// </summary>
        private readonly ESPApiConfiguration _connectionInfo;
        /// <summary>
        /// The factory, IP and key are also kept as given so GetLiveDataAsync can build a
        /// WavesDecisionService aimed at the same device with the same key.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly string _ip;
        private readonly string _apikey;


        /// <summary>
        /// ConstellationService constructor
        /// </summary>
        /// <param name="httpClientFactory">Creation factory for the http client</param>
        /// <param name="ip">The ip for the robot.</param>
        /// <param name="apikey">The api key for the robot. Default is ""</param>
        public ConstellationService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
        {
            // Each instance builds its own mapper configuration, so the mapping rules come from
            // MappingProfile alone.
            var config = new MapperConfiguration(mc => {
                mc.AddProfile(new MappingProfile());
            });
            _mapper = config.CreateMapper();

            // The connection settings are captured once here and every client created later reuses
            // them, so talking to another device needs a new service instance.
            _connectionInfo = new ESPApiConfiguration
            {
                IpAddress = ip,
                ApiKey = apikey
            };

            _httpClientFactory = httpClientFactory;
            _ip = ip;
            _apikey = apikey;
        }
        /// <summary>
        /// Get the warranty information
        /// </summary>
        /// <returns>returns the warranty</returns>
        public async Task<string> GetWarrantyAsync()
        {
            // This goes through the mapped GetGlobalConstellationSettingsAsync, so a failed
            // request already arrives as SdkException<string> and needs no catch here.
            var globalConstellationResponse = await GetGlobalConstellationSettingsAsync();

            // The null-forgiving operator adds no runtime check: a null Warranty throws
            // NullReferenceException here rather than an SdkException.
            return globalConstellationResponse.Warranty!.Value;
        }
        /// <summary>
        /// Set the country
        /// </summary>
        /// <param name="countryCode">The country code</param>
        public async Task SetCountryAsync(string countryCode)
        {
            // Only Country is set on the request object, with an empty unit; the other global
            // settings properties are left unset.
            var request = new GlobalConstellationRequest
            {
                Country = new UnitValue
                {
                    Unit = string.Empty,
                    Value = countryCode
                }
            };

            try
            {
                await ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(request);
            }
            catch (Refit.ApiException rae)
            {
                // Only the request message, HTTP method, status code and reason phrase are passed
                // on, not the ApiException itself or its response body. Every catch block in this
                // class does the same.
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }


        /// <summary>
        ///     Set constellation by request model
        /// </summary>
        /// <param name="constellationRequest">ConstellationRequest</param>
        public async Task SetConstellationSettingsAsync(ConstellationRequest constellationRequest)
        {
            try
            {
                // The caller's request is passed straight to the endpoint with no mapping or
                // validation.
                await ConnectToConstellationApi().SetConstellationSettingsAsync(constellationRequest);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set the address information
        /// </summary>
        /// <param name="countrycode">The country code</param>
        /// <param name="city">The city</param>
        /// <param name="postalCode">The postal code</param>
        /// <param name="street">The street</param>
        public async Task SetAddressAsync(string countrycode = "", string city = "", string postalCode = "", string street = "")
        {
            // All four address fields are always present on the request. An argument left at its
            // default goes out as a UnitValue with an empty Value, not as a null field.
            var request = new GlobalConstellationRequest
            {
                Country = new UnitValue
                {
                    Unit = string.Empty,
                    Value = countrycode
                },
                City = new UnitValue
                {
                    Unit = string.Empty,
                    Value = city
                },
                Street = new UnitValue
                {
                    Unit = string.Empty,
                    Value = street
                },
                PostalCode = new UnitValue
                {
                    Unit = string.Empty,
                    Value = postalCode
                }
            };

            try
            {
                await ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(request);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Get the address information
        /// </summary>
        /// <returns>returns a model with the address information</returns>
        public async Task<AddressResponse> GetAddressAsync()
        {
            try
            {
                // This reads the raw API response directly instead of the mapped
                // GetGlobalConstellationSettingsAsync result.
                var globalConstellationResponse = await ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();

                // Only the Value of each field is copied and the units are dropped. A field
                // missing from the response throws NullReferenceException, which the catch below
                // does not convert.
                var addressResponse = new AddressResponse
                {
                    City = globalConstellationResponse.City.Value,
                    Country = globalConstellationResponse.Country.Value,
                    PostalCode = globalConstellationResponse.PostalCode.Value,
                    Street = globalConstellationResponse.Street.Value
                };

                return addressResponse;
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        /// Set the legislation country code
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <returns>returns a task</returns>
        public async Task SetLegislationCountryCodeAsync(string countryCode = "")
        {
            try
            {

                // Only LegislationCountry is populated, which is a separate field from the Country
                // that SetCountryAsync writes. An omitted code is sent as an empty string.
                var request = new GlobalConstellationRequest
                {
                    LegislationCountry = new UnitValue
                    {
                        Unit = string.Empty,
                        Value = countryCode
                    }
                };

                await ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(request);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Get the country code
        /// </summary>
        /// <returns>Returns a string with the country code</returns>
        public async Task<string> GetLegislationCountryCodeAsync()
        {
            try
            {
                // Only the LegislationCountry value of the global settings is returned. A missing
                // entry throws NullReferenceException, which the catch does not convert.
                var supply = await ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                return supply.LegislationCountry.Value;
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        ///     Gets the constellation settings of the robot.
        /// </summary>
        /// <returns>ConstellationResponse</returns>
        public async Task<ConstellationResponse> GetConstellationSettingsAsync()
        {
            try
            {
                // Returned exactly as the API delivers it, with no mapping.
                return await ConnectToConstellationApi().GetConstellationSettingsAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Gets the global constellation settings of the robot.
        /// </summary>
        /// <returns>GlobalConstellationResponse</returns>
        public async Task<GlobalConstellationResponse> GetGlobalConstellationSettingsAsync()
        {
            try
            {
                var globalConstellationResponse = await ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
                // Unlike GetSenseGlobalConstellationSettingsAsync, this passes the API result
                // through the mapper, so the caller gets a new object shaped by MappingProfile
                // rather than the deserialized one.
                return _mapper.Map<GlobalConstellationResponse>(globalConstellationResponse);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        ///     Gets the room type that return a integer
        /// </summary>
        /// <returns>Returns a RoomZeroConstellationResponse with only the room type property</returns>
        public async Task<RoomZeroConstellationResponse> GetRoomTypeAsync()
        {
            try
            {
                // The room-type response is returned unchanged.
                return await ConnectToConstellationApi().GetRoomTypeAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        ///   Gets the sensor list of the robot.
        /// </summary>
        /// <returns>SensorDictionaryResponse</returns>
        public async Task<SensorDictionaryResponse> GetSensorListAsync()
        {
            try
            {
                // Returns the device's sensor dictionary unchanged; GetLiveDataAsync flattens the
                // same data into a list.
                return await ConnectToConstellationApi().GetSensorListAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        
        /// <summary>
        ///     Gets the version number of the robot.
        /// </summary>
        /// <returns>Version</returns>
        public async Task<Version> GetFirmwareVersion()
        {
            try
            {
                // System.Version parses the firmware string, so "2.4.1" becomes major 2, minor 4,
                // build 1. A string that is not two to four dot-separated non-negative integers
                // throws ArgumentException, FormatException or OverflowException, and none of
                // these is wrapped as SdkException.
                return new Version((await ConnectToConstellationApi().GetGlobalConstellationSettingsAsync()).FirmwareVersion.Value);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Gets the name of the actuator connected to the healthbox
        /// </summary>
        /// <returns>Returns the actuator as a ActuatorZeroResponse</returns>
        public async Task<ActuatorZeroResponse> GetActuatorListAsync()
        {
            try
            {
                // Returns the actuator entry unchanged; GetLiveDataAsync reads its name and flow
                // rate from the same call.
                return await ConnectToConstellationApi().GetActuatorListAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Sets the global constellation settings of the robot
        /// </summary>
        /// <param name="globalConstellationRequest">The request</param>
        public async Task SetGlobalConstellationSettingsAsync(GlobalConstellationRequest globalConstellationRequest)
        {
            try
            {
                // Sends the request as given, unlike SetSenseGlobalConstellationSettingsAsync,
                // which maps it first.
                await ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(globalConstellationRequest);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Gets the live data of the robot
        /// </summary>
        /// <returns>Returns the live data of the robot</returns>
        public async Task<List<SensorInfoResponse>> GetLiveDataAsync()
        {
            // Entries are appended in a fixed order: the fan-controller airflow entry first when
            // present, then the sensors in the dictionary's enumeration order.
            var sensorList = new List<SensorInfoResponse>();
            try
            {
                // One client serves both reads below. The sensor read finishes before the actuator
                // read starts.
                var constellationApi = ConnectToConstellationApi();
                var sensorDictionaryResponse = await constellationApi.GetSensorListAsync();
                var actuatorZero = await constellationApi.GetActuatorListAsync();

                // A null sensor response is reported as NullReferenceException, which the
                // ApiException catch below does not convert. A null actuator response only skips
                // the fan entry.
                if (sensorDictionaryResponse is null)
                {
                    throw new NullReferenceException("The device returned a null response for sensors.");
                }

                // The name match is exact and case-sensitive, so any other actuator name, or a
                // missing actuator, adds no airflow entry.
                if (actuatorZero is not null && actuatorZero.Actuator.Name == "fan controller")
                {
                    // Built per call with the same factory, IP and key, so the nominal flow rate
                    // comes from the same device.
                    var wavesDecisionService = new WavesDecisionService(_httpClientFactory,_ip, _apikey);
                    var nominalFlowRate = await wavesDecisionService.GetNominalFlowRateAsync();
                    // By default the device's flow value is passed through unchanged and labelled
                    // as a percentage.
                    var fanControllerParams = new Dictionary<string, (string Unit, string Value)> { { "fancontroller", ("pct", actuatorZero.Actuator.Parameter.FlowRate.Value) } };
                    // When the flow is reported in m3/h, in any letter case, and the nominal rate
                    // is nonzero, the value is turned into a percentage of nominal. For example,
                    // 45 m3/h against a nominal 150 gives 45 * 100 / 150 = 30, stored as "30". A
                    // zero nominal rate skips the conversion and keeps the raw value.
                    if (actuatorZero.Actuator.Parameter.FlowRate.Unit.ToLower() == "m3/h" && nominalFlowRate != 0)
                    {
                        // Parsing and formatting with InvariantCulture keeps '.' as the decimal
                        // separator whatever the current culture is. A flow value that is not a
                        // number throws FormatException, which is not wrapped.
                        fanControllerParams = new Dictionary<string, (string Unit, string Value)> { { "fancontroller", ("pct", (double.Parse(actuatorZero.Actuator.Parameter.FlowRate.Value, CultureInfo.InvariantCulture) * 100 / nominalFlowRate).ToString(CultureInfo.InvariantCulture)) } };
                    }

                    // The fan controller is always reported as active, under the fixed name
                    // "airflow", whatever the actuator response says about its state.
                    var fanController = new SensorInfoResponse
                    {
                        Active = true,
                        SensorName = "airflow",
                        SensorType = SensorType.Airflow.GetDescription(),
                        Parameters = fanControllerParams
                    };
                    sensorList.Add(fanController);
                }

                // Sensor types that match no case below are skipped without error and never appear
                // in the result.
                foreach (var sensorResponse in sensorDictionaryResponse.Values)
                {
                    // Each case casts to the subtype that matches the type string, so an entry
                    // whose runtime type does not match throws InvalidCastException.
                    switch (sensorResponse.SensorType)
                    {
                        case "temp":
                            var temperatureResponse = (ConstellationSensorTemperatureResponse)sensorResponse;

                            // The ?. on each measurement turns a missing reading into a (null,
                            // null) pair under the same key, while a null Parameter object still
                            // throws.
                            var temperatureParams =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "temperature", (temperatureResponse.Parameter.Temperature?.Unit,
                                            temperatureResponse.Parameter.Temperature?.Value)
                                    },
                                };

                            // Activity, name and the device's own type string are copied as they
                            // are; the same pattern holds for humidity, CO2, light and sound.
                            var temperature = new SensorInfoResponse
                            {
                                Active = temperatureResponse.Active,
                                SensorName = temperatureResponse.SensorName,
                                SensorType = temperatureResponse.SensorType,
                                Parameters = temperatureParams
                            };
                            sensorList.Add(temperature);
                            break;
                        case "rh":
                            var relativeHumidityResponse = (ConstellationSensorRelativeHumidityResponse)sensorResponse;
                            var relativeHumidityParams = new Dictionary<string, (string Unit, string Value)>
                            {
                                {
                                    "humidity", (relativeHumidityResponse.Parameter.Humidity?.Unit,
                                        relativeHumidityResponse.Parameter.Humidity?.Value)
                                }
                            };

                            var relativeHumidity = new SensorInfoResponse
                            {
                                Active = relativeHumidityResponse.Active,
                                SensorName = relativeHumidityResponse.SensorName,
                                SensorType = relativeHumidityResponse.SensorType,
                                Parameters = relativeHumidityParams
                            };
                            sensorList.Add(relativeHumidity);
                            break;
                        case "co2":
                            var co2Response = (ConstellationSensorCo2Response)sensorResponse;
                            var co2Params =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "concentration", (co2Response.Parameter.Co2?.Unit,
                                            co2Response.Parameter.Co2?.Value)
                                    }
                                };

                            var co2 = new SensorInfoResponse
                            {
                                Active = co2Response.Active,
                                SensorName = co2Response.SensorName,
                                SensorType = co2Response.SensorType,
                                Parameters = co2Params
                            };
                            sensorList.Add(co2);
                            break;
                        case "avoc":
                            var avocResponse = (ConstellationSensorAvocResponse)sensorResponse;
                            var avocParams =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "raw", (avocResponse.Parameter.Raw?.Unit, avocResponse.Parameter.Raw?.Value)
                                    },
                                    {
                                        "voc_calc_embedded", (avocResponse.Parameter.VocCalcEmbedded?.Unit,
                                            avocResponse.Parameter.VocCalcEmbedded?.Value)
                                    }
                                };
                            // Unlike the other cases, the device's "avoc" type string is replaced
                            // by the Voc description, and both the raw and the embedded calculated
                            // readings are kept in one entry.
                            var avoc = new SensorInfoResponse
                            {
                                Active = avocResponse.Active,
                                SensorName = avocResponse.SensorName,
                                SensorType = SensorType.Voc.GetDescription(),
                                Parameters = avocParams
                            };
                            sensorList.Add(avoc);
                            break;
                        case "light":
                            var lightResponse = (ConstellationSensorLightResponse)sensorResponse;
                            var lightParams =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "lux", (lightResponse.Parameter.Lux?.Unit, lightResponse.Parameter.Lux?.Value) }
                                };

                            var light = new SensorInfoResponse
                            {
                                Active = lightResponse.Active,
                                SensorName = lightResponse.SensorName,
                                SensorType = lightResponse.SensorType,
                                Parameters = lightParams
                            };
                            sensorList.Add(light);
                            break;
                        case "sound":
                            var noiseResponse = (ConstellationSensorNoiseResponse)sensorResponse;

                            var noiseParams =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "maximum", (noiseResponse.Parameter.Maximum?.Unit,
                                            noiseResponse.Parameter.Maximum?.Value)
                                    },
                                    {
                                        "minimum", (noiseResponse.Parameter.Minimum?.Unit,
                                            noiseResponse.Parameter.Minimum?.Value)
                                    },
                                    {
                                        "level", (noiseResponse.Parameter.Level?.Unit, noiseResponse.Parameter.Level?.Value)
                                    }
                                };
                            // Maximum, minimum and level readings share one entry under the
                            // device's own type string.
                            var noise = new SensorInfoResponse
                            {
                                Active = noiseResponse.Active,
                                SensorName = noiseResponse.SensorName,
                                SensorType = noiseResponse.SensorType,
                                Parameters = noiseParams
                            };
                            sensorList.Add(noise);
                            break;
                        // A single dust sensor becomes three list entries, one each for PM1.0,
                        // PM2.5 and PM10. They are told apart by a name suffix and by the DustMass1_0,
                        // DustMass2_5 and DustMass10 type descriptions, which keep the entries distinct for
                        // callers that key on the sensor type.
                        case "dust":
                            var dustResponse = (ConstellationSensorDustResponse)sensorResponse;

                            var dustParams1_0 =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "pm1_0", (dustResponse.Parameter.Pm1_0?.Unit, dustResponse.Parameter.Pm1_0?.Value)
                                    }
                                };

                            // For a sensor named "s1" the three entries are "s1_1.0", "s1_2.5" and
                            // "s1_10", each carrying only its own particle-size reading and the
                            // shared Active flag.
                            var dust1_0 = new SensorInfoResponse
                            {
                                Active = dustResponse.Active,
                                SensorName = $"{dustResponse.SensorName}_1.0",
                                SensorType = SensorType.DustMass1_0.GetDescription(),
                                Parameters = dustParams1_0
                            };
                            sensorList.Add(dust1_0);

                            var dustParams2_5 =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    {
                                        "pm2_5", (dustResponse.Parameter.Pm2_5?.Unit,
                                            dustResponse.Parameter.Pm2_5?.Value)
                                    }
                                };

                            var dust2_5 = new SensorInfoResponse
                            {
                                Active = dustResponse.Active,
                                SensorName = $"{dustResponse.SensorName}_2.5",
                                SensorType = SensorType.DustMass2_5.GetDescription(),
                                Parameters = dustParams2_5
                            };
                            sensorList.Add(dust2_5);

                            var dustParams10 =
                                new Dictionary<string, (string Unit, string Value)>
                                {
                                    { "pm10", (dustResponse.Parameter.Pm10?.Unit, dustResponse.Parameter.Pm10?.Value) }
                                };

                            var dust10 = new SensorInfoResponse
                            {
                                Active = dustResponse.Active,
                                SensorName = $"{dustResponse.SensorName}_10",
                                SensorType = SensorType.DustMass10.GetDescription(),
                                Parameters = dustParams10
                            };
                            sensorList.Add(dust10);
                            break;
                    }
                }
                // An empty sensor dictionary with no fan controller yields an empty list, not
                // null.
                return sensorList;
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Gets the global constellation settings from sense devices
        /// </summary>
        /// <returns>returns a task of global constellation response</returns>
        public async Task<GlobalConstellationResponse> GetSenseGlobalConstellationSettingsAsync()
        {
            try
            {
                // Returns the API result without the mapping that
                // GetGlobalConstellationSettingsAsync applies.
                return await ConnectToConstellationApi().GetGlobalConstellationSettingsAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Sets the global constellation settings on sense devices
        /// </summary>
        /// <param name="senseGlobalConstellationRequest">The global constellation request</param>
        /// <returns>Returns a task</returns>
        public async Task SetSenseGlobalConstellationSettingsAsync(GlobalConstellationRequest senseGlobalConstellationRequest)
        {
            try
            {
                // The caller's request goes through MappingProfile first, and the mapper's result
                // is what gets sent.
                var request = _mapper.Map<GlobalConstellationRequest>(senseGlobalConstellationRequest);
                await ConnectToConstellationApi().SetGlobalConstellationSettingsAsync(request);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        /// internal method connect to constellation api
        /// </summary>
        /// <returns>Returns the api</returns>
        private IConstellationApi ConnectToConstellationApi()
        {
            // A new client is created on every call and nothing is cached between requests. Every
            // client shares the connection settings fixed in the constructor.
            return EspRestServiceFactory.CreateClient<IConstellationApi>(_httpClientFactory, _connectionInfo);
        }
    }
}
