/*
 * Declares the global device endpoints: reading and setting date and time, software and factory
 * reset, a software update trigger and identification. Refit builds IGlobalsApi from the routes,
 * and IGlobalService exposes all of them except identification, with the same result types.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IGlobalsApi
    {
        #region GET

        [Get("/v1/global/datetime")]
        Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync();
        #endregion

        #region SET

        [Put("/v1/global/datetime")]
        Task<GlobalResult> SetGlobalDateTimeAsync([Body(true)] GlobalDateTimeRequest globalDateTime);

        /// <summary>
        /// Both resets are PUTs with no body, told apart only by the route, software or factory.
        /// </summary>
        [Put("/v1/global/reset/software")]
        Task<GlobalResult> DeviceResetAsync();

        [Put("/v1/global/reset/factory")]
        Task<GlobalResult> FactoryResetAsync();

        /// <summary>
        /// The update is a PUT with no body and no parsed result, so a non-success status surfaces
        /// as Refit's ApiException.
        /// </summary>
        [Put("/v1/global/update")]
        Task UpdateSoftwareAsync();

        /// <summary>
        /// One PUT both starts and stops identification, and the IdentificationRequest body is all
        /// that separates the two.
        /// </summary>
        [Put("/v1/global/identification")]
        Task StartStopIdentification([Body(true)] IdentificationRequest identificationRequest);
        #endregion
    }

    internal interface IGlobalService
    {
        Task<GlobalDateTimeResponse> GetGlobalDateTimeAsync();
        Task<GlobalResult> SetGlobalDateTimeAsync(GlobalDateTimeRequest globalDateTime);
        Task<GlobalResult> DeviceResetAsync();
        Task<GlobalResult> FactoryResetAsync();
        Task UpdateSoftwareAsync();
    }
}
