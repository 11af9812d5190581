using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Public surface for a HealthboxGo module, combining the ESP connectivity calls with the
    /// common ventilation calls.
    /// </summary>
    public interface IHealthboxGoService : IEspService, IVentilationService
    {
        /// <summary>
        /// Send the ConfiguredState data to the module
        /// </summary>
        /// <param name="request">Data that need to be sent</param>
        /// <returns>Set Configured State Async</returns>
        Task SetConfiguredStateAsync(ConfiguredStateRequest request);

        /// <summary>
        /// Retrieve the configuration state
        /// </summary>
        /// <returns>Configured State</returns>
        Task<ConfiguredStateResponse> GetConfiguredStateAsync();

        /// <summary>
        /// Retrieve the installation details
        /// </summary>
        /// <returns>Installation Details</returns>
        Task<HealthboxGoInstallationDetails> GetHealthboxGoInstallationDetailsAsync();

        /// <summary>
        /// Request if the co2 sensor is connected
        /// </summary>
        /// <returns>True if co2 sensor is connected</returns>
        Task<bool> IsCo2SensorConnectedAsync();

        /// <summary>
        /// Retrieve the room type
        /// </summary>
        /// <returns>Room Type</returns>
        Task<HealthboxGoRoomTypesEnum> GetRoomTypeAsync();
        /// <summary>
        /// Unlike the Waves variant, this takes no room type argument, so the default comes from
        /// the unit's own configured room type.
        /// </summary>
        Task<int> GetDefaultFlowRateAsync();
        /// <summary>
        /// H2O presets are read back as a SensorPresets model but written as a single
        /// SensitivityEnum level.
        /// </summary>
        Task<SensorPresets> GetSensorPresetH2OAsync();
        Task SetSensorPresetH2OAsync(SensitivityEnum preset);
        /// <summary>
        /// Breeze settings are read and written as the same BreezeSettings model, so a value read
        /// can be sent back unchanged.
        /// </summary>
        Task<BreezeSettings> GetBreezeSettingsAsync();
        Task SetBreezeSettingsAsync(BreezeSettings breezeSettings);
    }
}
