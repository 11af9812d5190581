using Refit;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// The interface to communicate with the cloud command api
    /// </summary>
    [Headers("Accept: application/json")]
    internal interface IComponentStatusApi
    {
        /// <summary>
        /// Get current device status
        /// </summary>
        /// <param name="componentId"></param>
        /// <returns></returns>
        [Get("/v1/components/{componentId}/status")]
        Task<ComponentStatus> GetComponentStatusAsync(Guid componentId);

        /// <summary>
        /// Get components status in bulk
        /// </summary>
        /// <param name="componentIds">component ids</param>
        /// <returns>Containing the status of all paired devices</returns>
        [Get("/v1/components/status")]
        Task<ComponentStatus[]> GetComponentsStatusAsync([Query(CollectionFormat.Multi), AliasAs("componentId")]IEnumerable<Guid> componentIds);
    }
}
