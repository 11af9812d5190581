/*
 * Internal contract for the dark mode, LED feedback, manual and comfort index settings. Its eight
 * signatures match those in the public ISenseDeviceService, and unlike ISenseDecisionApi it has no
 * sensor list call.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface ISenseDecisionService
    {
        /// <summary>
        /// Dark mode uses one DarkModeSettings model both ways, while the other three settings use
        /// separate Request and Response types.
        /// </summary>
        Task<DarkModeSettings> GetDarkModeSettingsAsync();
        Task SetDarkModeSettingsAsync(DarkModeSettings darkModeSettings);
        Task<LedFeedbackSettingsResponse> GetLedFeedbackSettingsAsync();
        Task SetLedFeedbackSettingsAsync(LedFeedbackSettingsRequest ledFeedbackSettings);
        Task<ManualDecisionSettingsResponse> GetManualDecisionSettingsAsync();
        Task SetManualDecisionSettingsAsync(ManualDecisionSettingsRequest manualDecisionSettings);
        Task<ComfortIndexSettingsResponse> GetComfortIndexSettingsAsync();
        Task SetComfortIndexSettingsAsync(ComfortIndexSettingsRequest comfortIndexSettings);
    }
}
