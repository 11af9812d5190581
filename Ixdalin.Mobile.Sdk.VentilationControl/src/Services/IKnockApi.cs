/*
 * Refit client contract with a single parameterless GET on /v1/global/knock that returns a
 * KnockActionResponse.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IKnockApi
    {
        [Get("/v1/global/knock")]
        Task<KnockActionResponse> KnockAsync();
    }
}
