/*
 * Extends the shared IVentilationDecisionService contract with calls for global room settings,
 * decision settings, sensor presets and breeze settings.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface IHealthboxGoDecisionService : IVentilationDecisionService
    {
        Task SetGlobalRoomSettingsAsync(HealthboxGoGlobalRoomRequest globalRoomRequest);
        Task SetDecisionSettingsAsync(HealthboxGoDecisionSettingsRequest decisionSettingsRequest);
        /// <summary>
        /// Presets are written from a single SensitivityEnum value but read back as a whole
        /// SensorPresetsResponse, so the set and get calls are not symmetric.
        /// </summary>
        Task SetSensorPresetsAsync(SensitivityEnum sensitivity);
        Task<SensorPresetsResponse> GetSensorPresetsAsync();
        Task<BreezeSettings> GetDecisionBreezeAsync();
        Task SetDecisionBreezeAsync(BreezeSettings breezeSettings);
    }
}
