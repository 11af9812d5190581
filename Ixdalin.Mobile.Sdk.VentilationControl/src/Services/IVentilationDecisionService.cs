/*
 * Internal decision-settings contract shared by IWavesDecisionService and
 * IHealthboxGoDecisionService, which both extend it. Several calls have no endpoint of their own
 * in IVentilationDecisionApi: minimum and nominal flow rate, room profile and type, stop flow, and
 * the static and dynamic sensor setters. Silent uses one SilentSettings model both ways, where the
 * API splits it into Silent and SilentResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IVentilationDecisionService
    {
        Task<GlobalRoomSettings> GetGlobalRoomSettingsAsync();
        Task SetMinimumFlowRateAsync(double minimum);
        Task<double> GetMinimumFlowRateAsync();
        Task<double> GetNominalFlowRateAsync();
        Task SetNominalFlowRateAsync(double nominal);
        Task SetDecisionRoomProfileAsync(int profile);
        Task SetDecisionRoomTypeAsync(RoomType type);
        Task<DecisionSettings> GetDecisionSettingsAsync();
        Task<CddResponse> GetCddVersionAsync();
        Task<List<ProfileResponse>> GetProfilesAsync();
        Task SetSilentSettingsAsync(SilentSettings silent);
        Task<SilentSettings> GetSilentSettingsAsync();
        Task SetProgramSettingsAsync(Program program);
        Task<Program> GetProgramSettingsAsync();
        Task<bool> GetStopFlowDecisionControl();
        Task SetStopFlowDecisionControl(bool enable);
        Task SetBoostSettingsAsync(BoostRequest boost);
        Task<BoostResponse> GetBoostSettingsAsync();
        Task SetDemandSettingsAsync(DemandRequest demandRequest);
        Task<DemandResponse> GetDemandSettingsAsync();
        Task SetCo2StaticAsync(DemandRequest demandRequest);
        Task SetVocDynamicAsync(DemandRequest demandRequest);
        /// <summary>
        /// Takes a raw JSON string rather than a DemandRequest like the two calls above.
        /// </summary>
        Task SetRelativeHumidityStaticAsync(string dynamicJsonString);
        Task<List<DefaultNominalResponse>> GetDefaultNominalFlowRates();
    }
}
