/*
 * Refit contract for the global date-time GET and the constellation global writes.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IWavesApi
    {
        [Get("/v1/global/datetime")]
        Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync();

        /// <summary>
        /// Zip and country go to the same path with the same request type; only PUT versus POST
        /// tells them apart.
        /// </summary>
        [Put("/v1/constellation/global")]
        Task<WavesResponse> SetZipAsync([Body] ConstellationRequest request);
        
        [Post("/v1/constellation/global")]
        Task<WavesResponse> SetCountryAsync([Body]ConstellationRequest request);
    }
}
