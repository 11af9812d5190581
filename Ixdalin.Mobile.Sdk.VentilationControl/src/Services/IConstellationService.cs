/*
 * Declares the constellation settings endpoints as a Refit interface, together with the service
 * contract the SDK exposes. Refit builds the HTTP client for IConstellationApi from the route
 * attributes, so each of its methods is one GET or PUT under /v1/constellation. Setters send a
 * request model as the body, and getters parse the JSON reply into a response model. The service
 * interface also has address, warranty, legislation country, live data and firmware calls, which
 * have no route in IConstellationApi.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IConstellationApi
    {
        #region SET
        /// <summary>
        /// Body(true) makes Refit serialize the request into a buffered body before sending it. A
        /// Task with no result still fails with Refit's ApiException on a non-success status.
        /// </summary>
        [Put("/v1/constellation")]
        Task SetConstellationSettingsAsync([Body(true)] ConstellationRequest constellation);

        [Put("/v1/constellation/global")]
        Task SetGlobalConstellationSettingsAsync([Body(true)] GlobalConstellationRequest globalConstellationRequest);
        #endregion SET

        #region GET
        [Get("/v1/constellation")]
        Task<ConstellationResponse> GetConstellationSettingsAsync();

        [Get("/v1/constellation/global")]
        Task<GlobalConstellationResponse> GetGlobalConstellationSettingsAsync();

        /// <summary>
        /// The room, sensor and actuator routes are read-only here, with no matching PUT in this
        /// interface.
        /// </summary>
        [Get("/v1/constellation/room")]
        Task<RoomZeroConstellationResponse> GetRoomTypeAsync();

        [Get("/v1/constellation/sensor")]
        Task<SensorDictionaryResponse> GetSensorListAsync();

        [Get("/v1/constellation/actuator")]
        Task<ActuatorZeroResponse> GetActuatorListAsync();

        #endregion GET
    }

    internal interface IConstellationService
    {
        Task SetConstellationSettingsAsync(ConstellationRequest constellationRequest);
        Task<ConstellationResponse> GetConstellationSettingsAsync();
        Task<List<SensorInfoResponse>> GetLiveDataAsync();
        Task SetGlobalConstellationSettingsAsync(GlobalConstellationRequest globalConstellationRequest);
        Task<GlobalConstellationResponse> GetGlobalConstellationSettingsAsync();

        Task<string> GetWarrantyAsync();
        /// <summary>
        /// Every address part defaults to an empty string, so an omitted part arrives as empty text
        /// rather than null.
        /// </summary>
        Task SetAddressAsync(string countryCode = "", string city = "", string postalCode = "", string street = "");
        Task<AddressResponse> GetAddressAsync();

        Task SetLegislationCountryCodeAsync(string countryCode = "");
        Task<string> GetLegislationCountryCodeAsync();
        Task<RoomZeroConstellationResponse> GetRoomTypeAsync();
        Task<SensorDictionaryResponse> GetSensorListAsync();
        /// <summary>
        /// Returns System.Version, so callers compare firmware by Version ordering rather than by
        /// string order.
        /// </summary>
        Task<Version> GetFirmwareVersion();
        Task<ActuatorZeroResponse> GetActuatorListAsync();
        Task SetSenseGlobalConstellationSettingsAsync(GlobalConstellationRequest senseGlobalConstellationRequest);
    }
}
