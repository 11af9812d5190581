/*
 * Fetches component failures for the given Device, wrapped in a Response.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface IFailureManager
{
    Task<Response<List<ComponentFailure>>> GetComponentFailuresAsync(Device device);
}
