using Ixdalin.Mobile.Sdk.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Service for getting the component status
    /// </summary>
    public interface IComponentStatusService
    {
        /// <summary>
        /// Get status of single device
        /// </summary>
        /// <param name="componentId">component id</param>
        /// <returns>Component status</returns>
        Task<IComponentStatus> GetComponentStatusAsync(Guid componentId);

        /// <summary>
        /// Get the list of device status in bulk
        /// </summary>
        /// <param name="componentsId">component ids</param>
        /// <returns>Containing the status of all paired devices</returns>
        Task<List<IComponentStatus>> GetComponentsStatusAsync(List<Guid> componentsId);
    }
}
