using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Public surface for a Sense device. The settings calls mirror ISenseDecisionService, and
    /// installation details and device information are added here.
    /// </summary>
    public interface ISenseDeviceService : IEspService
    {
        /// <summary>
        /// Get device information from /v1/device
        /// </summary>
        /// <returns>Device Information.</returns>
        Task<DeviceStateResponse> GetDeviceInformationAsync();

        /// <summary>
        /// Set the dark mode settings.
        /// </summary>
        Task SetDarkModeSettingsAsync(DarkModeSettings darkModeSettings);

        /// <summary>
        /// Get the dark mode settings.
        /// </summary>
        Task<DarkModeSettings> GetDarkModeSettingsAsync();

        /// <summary>
        /// Set the led behavior.
        /// </summary>
        Task SetLedFeedbackSettingsAsync(LedFeedbackSettingsRequest ledFeedbackSettings);

        /// <summary>
        /// Get the led behavior
        /// </summary>
        Task<LedFeedbackSettingsResponse> GetLedFeedbackSettingsAsync();

        /// <summary>
        /// Manual changes of the ventilation.
        /// </summary>
        Task SetManualDecisionSettingsAsync(ManualDecisionSettingsRequest manualDecisionSettings);

        /// <summary>
        /// Get manual changes of the ventilation.
        /// </summary>
        Task<ManualDecisionSettingsResponse> GetManualDecisionSettingsAsync();

        /// <summary>
        /// Set comfort index values.
        /// </summary>
        Task SetComfortIndexSettingsAsync(ComfortIndexSettingsRequest comfortIndexSettings);

        /// <summary>
        /// Get comfort index values.
        /// </summary>
        Task<ComfortIndexSettingsResponse> GetComfortIndexSettingsAsync();
        
        /// <summary>
        /// Retrieve the installation details from the sense
        /// </summary>
        /// <returns>Installation Details</returns>
        Task<SenseInstallationDetails> GetInstallationDetailsAsync();

        /// <summary>
        /// Set the installation details
        /// </summary>
        /// <param name="roomType">Installation room type</param>
        /// <param name="buildingType">Installation building type</param>
        /// <param name="zoneSize">Installation zone size</param>
        /// <param name="occupation">Installation occupation</param>
        /// <param name="windowCanOpen">Installation window can open?</param>
        /// <returns>Set Installation Details response</returns>
        Task SetSenseInstallationDetailsAsync(RoomType roomType, BuildingType buildingType, int zoneSize, int occupation, bool windowCanOpen);

        /// <summary>
        /// Request if the co2 sensor is the only connected, this is used to check the co2 limit margin.
        /// </summary>
        /// <returns>
        /// True if co2 sensor is the only connected.
        /// </returns>
        Task<bool> IsCo2SensorOnlyAsync();
    }
}
