/*
 * Refit client contract for the dark mode, LED feedback, manual and comfort index decision
 * endpoints, where each setting is read with a GET and written with a PUT on the same path, plus
 * one GET for the sensor list.
 */
using System.Threading.Tasks;
using Refit;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    internal interface ISenseDecisionApi
    {
        /// <summary>
        /// Reads into DarkModeSettingsResponse, but the PUT below takes DarkModeSettingsRequest, so
        /// the read and write shapes differ here. The LED, manual and comfort pairs each use one
        /// model both ways.
        /// </summary>
        [Get("/v1/decision/dark_mode")]
        Task<DarkModeSettingsResponse> GetDarkModeSettingsAsync();

        [Put("/v1/decision/dark_mode")]
        Task SetDarkModeSettingsAsync([Body] DarkModeSettingsRequest darkModeSettings);

        [Get("/v1/decision/led_feedback")]
        Task<LedFeedbackSettings> GetLedFeedbackSettingsAsync();
        
        [Put("/v1/decision/led_feedback")]
        Task SetLedFeedbackSettingsAsync([Body] LedFeedbackSettings ledFeedbackSettings);
        
        [Get("/v1/decision/manual")]
        Task<ManualDecisionSettings> GetManualDecisionSettingsAsync();
        
        [Put("/v1/decision/manual")]
        Task SetManualDecisionSettingsAsync([Body] ManualDecisionSettings manualDecisionSettings);
        
        [Get("/v1/decision/comfort_index")]
        Task<ComfortIndexSettings> GetComfortIndexSettingsAsync();
        
        [Put("/v1/decision/comfort_index")]
        Task SetComfortIndexSettingsAsync([Body] ComfortIndexSettings comfortIndexSettings);

        [Get("/v1/constellation/sensor")]
        Task<SensorDictionaryResponse> GetSenseSensorListAsync();
    }
}
