/*
 * Public contract for component failures, looked up either by a DeviceType and serial instead of
 * the string family used by the HTTP call, or by a Component.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    public interface IDeviceErrorService
    {
        Task<List<ComponentFailure>> GetComponentFailuresAsync(DeviceType productFamily, string serial);
        Task<List<ComponentFailure>> GetComponentFailuresForComponentAsync(Component component);
    }
}
