/*
 * Extends IVentilationDecisionApi with decision endpoints that Refit calls: decision settings, the
 * configured flag, sensor presets and room settings. Setters send buffered JSON bodies built from
 * request models, and getters parse JSON replies. SetConfiguredStateAsync returns the raw
 * HttpResponseMessage, so the caller must read its status.
 */
using System.Collections.Generic;
using Refit;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

using System.Net.Http;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IHealthboxGoDecisionApi : IVentilationDecisionApi
    {
        [Put("/v1/decision")]
        Task SetDecisionSettingsAsync([Body(true)] HealthboxGoDecisionSettingsRequest decisionSettingsRequest);

        /// <summary>
        /// The same PUT route appears in IDeviceApi, where it takes a ConfiguredStateRequestDto
        /// instead.
        /// </summary>
        [Put("/v1/device/configured")]
        Task<HttpResponseMessage> SetConfiguredStateAsync([Body(true)] ConfiguredStateRequest stateRequest);

        [Get("/v1/device/configured")]
        Task<ConfiguredStateResponse> GetConfiguredStateAsync();

        /// <summary>
        /// Sensor presets are sent as a list and read back as a list.
        /// </summary>
        [Put("/v1/decision/room/sensor_presets")]
        Task SetSensorPresetsAsync([Body(true)] List<SensorPresetsRequest> sensorPresetsRequest);

        [Get("/v1/decision/room/sensor_presets")]
        Task<List<SensorPresetsResponse>> GetSensorPresetsAsync();

        /// <summary>
        /// Room settings and room type take the same HealthboxGoGlobalRoomRequest but go to
        /// different routes, /v1/decision/room and /v1/decision/room/type.
        /// </summary>
        [Put("/v1/decision/room")]
        Task SetRoomSettingsAsync([Body(true)] HealthboxGoGlobalRoomRequest roomRequest);

        [Put("/v1/decision/room/type")]
        Task SetRoomTypeAsync([Body(true)] HealthboxGoGlobalRoomRequest roomType);
    }
}
