/*
 * Exposes the device's system endpoints: device information for several device kinds, device
 * state, airflow calibration start, stop, state and result, API-key validation, ping, and the
 * configured state. Unlike the constellation service, one IDeviceApi client is created in the
 * constructor and reused by every method. Each method awaits a single API call and rethrows
 * Refit.ApiException as SdkException<string> with the request, method, status and reason; other
 * exceptions pass through unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    /// Class DeviceService that will be able to call api endpoints for Device Services.
    /// </summary>
    internal class DeviceService : BaseService, IDeviceService
    {
        /// <summary>
        /// Created once in the constructor for the given IP and key and reused by every call, so
        /// the target device cannot change afterwards.
        /// </summary>
        private readonly IDeviceApi _deviceApi;
        /// <summary>
        /// Only GetCalibrationResultAsync uses the mapper.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// DeviceService constructor.
        /// </summary>
        /// <param name="httpClientFactory">Creation factory for the http client.</param>
        /// <param name="ip">The ip for the robot.</param>
        /// <param name="apikey">Authentication key. Default is "<c>empty</c>"</param>
        public DeviceService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
            : base(ip:ip, apikey:apikey)
        {
            // Each instance builds its own mapper configuration from MappingProfile.
            var config = new MapperConfiguration(mc => {
                mc.AddProfile(new MappingProfile());
            });
            _mapper = config.CreateMapper();

            // The same IP and key are also handed to BaseService; this client gets its own
            // configuration object built from them.
            _deviceApi = EspRestServiceFactory.CreateClient<IDeviceApi>(httpClientFactory, new ESPApiConfiguration
            {
                IpAddress = ip,
                ApiKey= apikey
            });
        }

        /// <summary>
        ///     Gets the WAVES system information of the robot.
        /// </summary>
        /// <returns>DeviceInformationReponse</returns>
        /// <exception cref="SdkException{TResult}"></exception>
        public async Task<DeviceInformationResponse> GetWavesDeviceInformationAsync()
        {
            try
            {
                // Returned unmapped, as are the other device information and state calls.
                return await _deviceApi.GetWavesDeviceInformationAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        
        /// <summary>
        ///   Get the HealthboxGo device information.
        /// </summary>
        /// <returns>Returns the healthboxgo device information</returns>
        public async Task<ConfiguredStateResponse> GetHealthboxGoDeviceInformationAsync()
        {
            try
            {
                return await _deviceApi.GetHealthboxGoDeviceInformationAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        
        /// <summary>
        ///   Gets the device information of Sense device
        /// </summary>
        /// <returns>DeviceStateResponse</returns>
        public async Task<DeviceStateResponse> GetSenseDeviceInformationAsync()
        {
            try
            {
                return await _deviceApi.GetSenseDeviceInformationAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        
        /// <summary>
        ///     Gets the device state of the robot.
        /// </summary>
        /// <returns>DeviceStateResponse</returns>
        public async Task<DeviceStateResponse> GetDeviceStateAsync()
        {
            try
            {
                return await _deviceApi.GetDeviceStateAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        ///  Start the airflow calibration.
        /// </summary>
        /// <returns>CalibrationStateResponse</returns>
        public async Task<CalibrationStateResponse> StartCalibrationAsync()
        {
            try
            {
                // Returns the calibration state the device reports in reply;
                // GetCalibrationStateAsync reads the same kind of state on later calls.
                return await _deviceApi.StartCalibrationAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        ///  Stop the airflow calibration.
        /// </summary>
        /// <returns>CalibrationStateResponse</returns>
        public async Task<CalibrationStateResponse> StopCalibrationAsync()
        {
            try
            {
                return await _deviceApi.StopCalibrationAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        ///  Gets the current calibration state of the robot.
        /// </summary>
        /// <returns>CalibrationStateResponse</returns>
        public async Task<CalibrationStateResponse> GetCalibrationStateAsync()
        {
            try
            {
                return await _deviceApi.GetCalibrationStateAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        ///  Gets the calibration result of the robot.
        /// </summary>
        /// <returns>CalibrationResponse</returns>
        public async Task<CalibrationResponse> GetCalibrationResultAsync()
        {
            try
            {
                var calibrationInformation = await _deviceApi.GetCalibrationInformationAsync();
                // The raw calibration information is mapped into CalibrationResponse through
                // MappingProfile, so the caller never sees the API type.
                return _mapper.Map<CalibrationResponse>(calibrationInformation);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// A returned response is judged only by its status code: a success status gives true and
        /// any other status gives false. Only a thrown ApiException becomes
        /// SdkException&lt;string&gt;.
        /// </summary>
        public async Task<bool> ValidateAuthenticationKeyAsync()
        {
            try
            {
                var response = await _deviceApi.GetDeviceSateInformationAsync();
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                return false;
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        /// Returns the raw HTTP response without checking its status, so the caller decides what a
        /// failed ping means.
        /// </summary>
        public async Task<HttpResponseMessage> PingDeviceAsync()
        {
            try
            {
                return await _deviceApi.GetPingDevice();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
        /// <summary>
        /// Returns the same response type as GetHealthboxGoDeviceInformationAsync, but through a
        /// different API method.
        /// </summary>
        public async Task<ConfiguredStateResponse> GetConfiguredStateAsync()
        {
            try
            {
                return await _deviceApi.GetConfiguredStateAsync();
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }

        /// <summary>
        /// The enum value is sent as its description string rather than its name or number, so
        /// changing a member's description changes what the device receives.
        /// </summary>
        public async Task SetConfiguredStateAsync(HealthboxGoConfiguredStateEnum state)
        {
            try
            {
                var configuredState = new ConfiguredStateRequestDto
                {
                    State = state.GetDescription()
                };

                await _deviceApi.SetConfiguredStateAsync(configuredState);
            }
            catch (Refit.ApiException rae)
            {
                throw new SdkException<string>(rae.RequestMessage, rae.HttpMethod, rae.StatusCode, rae.ReasonPhrase);
            }
        }
    }
}
