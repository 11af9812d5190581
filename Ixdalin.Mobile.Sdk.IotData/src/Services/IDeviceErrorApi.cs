/*
 * Public Refit interface with one GET that returns the component failures of a device, placing the
 * product family and serial in the path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{

	[Headers("Accept: application/json")]
    public interface IDeviceErrorApi
    {
        [Get("/devices/{productFamily}/{serial}/errors")]
        Task<List<ComponentFailure>> GetComponentFailuresAsync(string productFamily, string serial);
    
   }
}
