/*
 * Declares the device endpoints that Refit turns into HTTP calls, with IDeviceService as the
 * contract built on them. The endpoints cover device information and state, calibration start,
 * stop, state and result, the configured flag and an uptime ping. Several methods share a route
 * and differ only in the model the JSON reply is parsed into. Calls that return
 * HttpResponseMessage hand back the raw reply, status included, instead of a parsed model.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IDeviceApi
    {
        /// <summary>
        /// This method and GetSenseDeviceInformationAsync both GET /v1/device and differ only in
        /// the response type the same JSON is mapped onto.
        /// </summary>
        [Get("/v1/device")]
        Task<DeviceInformationResponse> GetWavesDeviceInformationAsync();

        [Get("/v1/device/state")]
        Task<ConfiguredStateResponse> GetHealthboxGoDeviceInformationAsync();

        [Get("/v1/device")]
        Task<DeviceStateResponse> GetSenseDeviceInformationAsync();

        /// <summary>
        /// /v1/device/state is read three ways: as ConfiguredStateResponse, as DeviceStateResponse,
        /// and raw through GetDeviceSateInformationAsync.
        /// </summary>
        [Get("/v1/device/state")]
        Task<DeviceStateResponse> GetDeviceStateAsync();

        /// <summary>
        /// Starting and stopping calibration are PUTs with no body, and each returns a calibration
        /// state parsed from the reply.
        /// </summary>
        [Put("/v1/device/calibration/start")]
        Task<CalibrationStateResponse> StartCalibrationAsync();

        [Put("/v1/device/calibration/stop")]
        Task<CalibrationStateResponse> StopCalibrationAsync();

        [Get("/v1/device/calibration/state")]
        Task<CalibrationStateResponse> GetCalibrationStateAsync();

        [Get("/v1/device/configured")]
        Task<ConfiguredStateResponse> GetConfiguredStateAsync();

        [Put("/v1/device/configured")]
        Task<HttpResponseMessage> SetConfiguredStateAsync(ConfiguredStateRequestDto body);

        [Get("/v1/device/calibration/result")]
        Task<CalibrationInformationResponse> GetCalibrationInformationAsync();

        [Get("/v1/device/state")]
        Task<HttpResponseMessage> GetDeviceSateInformationAsync();

        /// <summary>
        /// Refit does not throw on an error status when the return type is HttpResponseMessage. A
        /// caller reading the uptime route must check the status itself.
        /// </summary>
        [Get("/v1/global/uptime")]
        Task<HttpResponseMessage> GetPingDevice();

    }

    internal interface IDeviceService
    {
        Task<DeviceInformationResponse> GetWavesDeviceInformationAsync();
        Task<ConfiguredStateResponse> GetHealthboxGoDeviceInformationAsync();
        Task<DeviceStateResponse> GetSenseDeviceInformationAsync();
        Task<DeviceStateResponse> GetDeviceStateAsync();
        Task<CalibrationStateResponse> StartCalibrationAsync();
        Task<CalibrationStateResponse> StopCalibrationAsync();
        Task<CalibrationStateResponse> GetCalibrationStateAsync();
        Task<ConfiguredStateResponse> GetConfiguredStateAsync();
        Task SetConfiguredStateAsync(HealthboxGoConfiguredStateEnum state);
        Task<CalibrationResponse> GetCalibrationResultAsync();
        Task<bool> ValidateAuthenticationKeyAsync();
        Task<HttpResponseMessage> PingDeviceAsync();
    }
}
