using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models.Components;
using Ixdalin.Mobile.Sdk.IotData.Requests.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Public component service; metadata keys are typed as ComponentMetadataKeyEnum here but sent
    /// as strings by the API.
    /// </summary>
    public interface IComponentService
    {
        /// <summary>
        /// Get a new component by id
        /// </summary>
        /// <param name="componentId"></param>
        /// <returns></returns>
        Task<Component> GetComponentAsync(Guid componentId);

        /// <summary>
        /// Update the component
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        Task<SuccessResponse> UpdateComponentAsync(Component component);

        /// <summary>
        /// Delete the component
        /// </summary>
        /// <param name="componentId"></param>
        /// <returns></returns>
        Task<SuccessResponse> DeleteComponentAsync(Guid componentId);

        /// <summary>
        /// Delete the metadata from key
        /// </summary>
        /// <param name="id"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<SuccessResponse> DeleteMetadataAsync(Guid id, ComponentMetadataKeyEnum key);

        /// <summary>
        /// Get the metadata list
        /// </summary>
        /// <param name="id"></param>
        /// <param name="key">Pass the list of keys that do you want to get or all without querying key</param>
        /// <returns></returns>
        Task<List<ComponentMetadata>> GetMetadataAsync(Guid id, IEnumerable<ComponentMetadataKeyEnum> key = null);

        /// <summary>
        /// Update the metadata list in spacial json format
        /// </summary>
        /// <param name="id"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        Task<SuccessResponse> PutMetadataAsync(Guid id, List<ComponentMetadata> metadata);

        /// <summary>
        /// Update the metadata from device QR code
        /// </summary>
        /// <param name="id"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        Task<SuccessResponse> PutMetadataFromQRCodeAsync(Guid id, string code);
    }
}
