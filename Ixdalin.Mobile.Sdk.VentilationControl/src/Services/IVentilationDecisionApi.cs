/*
 * Refit client contract for the shared /v1/decision endpoints, each attribute giving the HTTP verb
 * and path. Breeze, silent, program, boost and demand are read and written on the same path, while
 * room settings are only read here. IWavesDecisionApi inherits all of it and adds its own PUTs,
 * and profiles and default nominal flow rates come back as lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IVentilationDecisionApi
    {
        [Get("/v1/decision")]
        Task<DecisionSettings> GetDecisionSettingsAsync();

        [Get("/v1/decision/breeze")]
        Task<BreezeSettings> GetDecisionBreezeAsync();

        [Get("/v1/decision/cdd_version")]
        Task<CddResponse> GetCddVersionAsync();

        [Get("/v1/decision/profile")]
        Task<List<ProfileResponse>> GetProfilesAsync();

        [Put("/v1/decision/breeze")]
        Task SetDecisionBreezeAsync([Body] BreezeSettings breeze);

        /// <summary>
        /// Silent settings are written as Silent but read back as SilentResponse, so the two shapes
        /// need not match.
        /// </summary>
        [Put("/v1/decision/silent")]
        Task SetSilentSettingsAsync([Body] Silent silent);

        [Get("/v1/decision/silent")]
        Task<SilentResponse> GetSilentSettingsAsync();

        [Put("/v1/decision/program")]
        Task SetProgramSettingsAsync([Body] Program program);

        [Get("/v1/decision/program")]
        Task<Program> GetProgramSettingsAsync();

        [Get("/v1/decision/room")]
        Task<GlobalRoomSettings> GetRoomSettingsAsync();

        /// <summary>
        /// Written with BoostRequest but read back as Boost by the GET below.
        /// </summary>
        [Put("/v1/decision/room/boost")]
        Task SetBoostSettingsAsync([Body] BoostRequest boostRequest);

        [Get("/v1/decision/room/boost")]
        Task<Boost> GetBoostSettingsAsync();// BoostResponse doesn't have stopflow property. The get and set request uses the Boost object, so we make use of it here.

        [Put("/v1/decision/room/demand")]
        Task SetDemandSettingsAsync([Body] DemandRequest demandRequest);

        [Get("/v1/decision/room/demand")]
        Task<DemandResponse> GetDemandSettingsAsync();
        
        [Get("/v1/decision/nominal_rooms")]
        Task<List<DefaultNominalResponse>> GetDefaultNominalFlowRates();
    }
}
