namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Threading.Tasks;
    using AutoMapper;
    using Refit;
    using Ixdalin.Mobile.Sdk.Core.Exceptions;
    using Ixdalin.Mobile.Sdk.VentilationControl.Client;
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// Rest service for the Ixdalin Constellation module.
    /// </summary>
    internal class DeviceService : BaseService, IDeviceService
    {
        /// <summary>
        /// Unlike ConstellationService, the client is built once in the constructor and reused by
        /// every call.
        /// </summary>
        private readonly IDeviceApi _deviceApi;
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceService"/> class.
        /// </summary>
        /// <param name="httpClientFactory">The factory to build a HttpClient.</param>
        /// <param name="ip">The ip address of the device.</param>
        /// <param name="apikey">The authorization key to access the device.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Optional parameter may be used in a future implementation")]
        protected internal DeviceService(IHttpClientFactory httpClientFactory, string ip, string apikey = "")
            : base(ip, apikey)
        {
            // Each instance builds its own mapper; it is used only for the calibration result.
            MapperConfiguration config = new (mc => mc.AddProfile(new MappingProfile()));
            _mapper = config.CreateMapper();
            // The ip and key also go to BaseService, which exposes them; this client keeps its own
            // configuration built from the same values.
            _deviceApi = ESPRestServiceFactory.CreateClient<IDeviceApi>(httpClientFactory, new ESPApiConfiguration()
            {
                IpAddress = ip,
                ApiKey = apikey,
            });
        }

        /// <summary>
        /// Get the Waves Device informationState of the device containing information about the manufacturer, software/hardware versions and the type.
        /// </summary>
        /// <returns>A <see cref="DeviceInformationResponse"/>.</returns>
        public async Task<DeviceInformationResponse> GetWavesDeviceInformationAsync()
        {
            // Each call turns an ApiException into SdkException with the request message, method,
            // status code and reason phrase; other exceptions pass through unchanged.
            try
            {
                return await _deviceApi.GetWavesDeviceInformationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the Sense device information State of the device containing information about the manufacturer, software/hardware versions and the type.
        /// </summary>
        /// <returns>A <see cref="DeviceStateResponse"/>.</returns>
        public async Task<DeviceStateResponse> GetSenseDeviceInformationAsync()
        {
            try
            {
                return await _deviceApi.GetSenseDeviceInformationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the device state of the device containing information about the manufacturer, software/hardware versions and the type.
        /// </summary>
        /// <returns>A <see cref="DeviceStateResponse"/>.</returns>
        public async Task<DeviceStateResponse> GetDeviceStateAsync()
        {
            try
            {
                return await _deviceApi.GetDeviceStateAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Start the calibration procedure.
        /// </summary>
        /// <returns>A state of the geo-location calibration.</returns>
        public async Task<CalibrationStateResponse> StartCalibrationAsync()
        {
            try
            {
                // Start, stop and state all return CalibrationStateResponse; the outcome of the
                // procedure itself comes from GetCalibrationResultAsync.
                return await _deviceApi.StartCalibrationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Overrule the calibration procedure.
        /// </summary>
        /// <returns>A state of the geo-location calibration.</returns>
        public async Task<CalibrationStateResponse> StopCalibrationAsync()
        {
            try
            {
                return await _deviceApi.StopCalibrationAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the state of the calibration procedure.
        /// </summary>
        /// <returns>A state of the geo-location calibration.</returns>
        public async Task<CalibrationStateResponse> GetCalibrationStateAsync()
        {
            try
            {
                return await this._deviceApi.GetCalibrationStateAsync();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Get the calibration result after the calibration procedure.
        /// </summary>
        /// <returns>A state of the geo-location calibration.</returns>
        public async Task<CalibrationResponse> GetCalibrationResultAsync()
        {
            try
            {
                var calibrationInformationResponse = await _deviceApi.GetCalibrationInformationAsync();
                // The calibration information is mapped through MappingProfile into the
                // CalibrationResponse returned to the caller.
                return _mapper.Map<CalibrationResponse>(calibrationInformationResponse);
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Check if the authentication key is valid.
        /// </summary>
        /// <returns>A boolean result.</returns>
        public async Task<bool> ValidateAuthenticationKeyAsync()
        {
            try
            {
                // A reply that arrives with a non-success status yields false instead of an
                // exception; an ApiException from the call is still turned into SdkException.
                var response = await _deviceApi.GetDeviceSateInformationAsync();

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                return false;
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }

        /// <summary>
        /// Pings a device.
        /// </summary>
        /// <returns>Ping response.</returns>
        public async Task<HttpResponseMessage> PingDeviceAsync()
        {
            try
            {
                // The response message is returned as is and undisposed, so the caller reads its
                // status and owns its disposal.
                return await _deviceApi.GetPingDevice();
            }
            catch (ApiException ex)
            {
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }
        }
    }
}
