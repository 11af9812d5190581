/*
 * Refit contract for one hardware unit addressed by Guid id: it reads, updates and deletes the
 * unit, and reads, replaces, deletes or fills from a QR code its metadata entries.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.Components;
using Ixdalin.Mobile.Sdk.IotData.Requests.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    using Refit;

    [Headers("Accept: application/json")]
    internal interface IComponentApi
    {
        [Get("/api/hardware-units/{id}")]
        Task<ComponentDto> GetComponentAsync(Guid id);

        [Put("/api/hardware-units/{id}")]
        Task<SuccessResponse> UpdateComponentAsync(Guid id, ComponentDto componentDto);

        [Delete("/api/hardware-units/{id}")]
        Task<SuccessResponse> DeleteComponentAsync(Guid id);

        /// <summary>
        /// The metadata key is a path segment, so one call removes one key.
        /// </summary>
        [Delete("/api/hardware-units/{id}/metadata/{key}")]
        Task<SuccessResponse> DeleteMetadataAsync(Guid id, string key);

        /// <summary>
        /// Each requested key is sent as its own key= query entry; leaving keys null sends no key
        /// filter.
        /// </summary>
        [Get("/api/hardware-units/{id}/metadata")]
        Task<List<ComponentMetadataDto>> GetMetadataAsync(Guid id, [Query(CollectionFormat.Multi)]IEnumerable<string> key = null);

        [Put("/api/hardware-units/{id}/metadata")]
        Task<SuccessResponse> PutMetadataAsync(Guid id, [Body]List<ComponentMetadataDto> metadata);

        /// <summary>
        /// QR metadata goes to a fixed sub-route, separate from the plain PUT on metadata.
        /// </summary>
        [Put("/api/hardware-units/{id}/metadata/qr-code")]
        Task<SuccessResponse> PutMetadataFromQRCodeAsync(Guid id, [Body]QRCodeMetadataRequest code);
    }
}
