using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Public surface for a Waves module, combining the ESP connectivity calls with the common
    /// ventilation calls.
    /// </summary>
    public interface IWavesService : IEspService, IVentilationService
    {
        /// <summary>
        /// Get information from embe. (/v1/device)
        /// </summary>
        Task<DeviceInformation> GetDeviceInformationAsync();

        /// <summary>
        /// Retrieve the installation details
        /// </summary>
        /// <returns>Installation Details</returns>
        Task<WavesInstallationDetails> GetWavesInstallationDetailsAsync();

        /// <summary>
        /// Request the current co2 calibration state
        /// </summary>
        /// <returns>Calibration State</returns>
        Task<CalibrationResponse> GetCalibrationResultAsync();

        /// <summary>
        /// Request if the co2 sensor is connected
        /// </summary>
        /// <returns>True if co2 sensor is connected</returns>
        Task<bool> IsCo2SensorConnectedAsync();

        /// <summary>
        /// All three calibration calls return a CalibrationState, so a start or stop can be checked
        /// without another read.
        /// </summary>
        Task<CalibrationState> GetCalibrationStateAsync();

        /// <summary>
        /// Starts a CO2 calibration; GetCalibrationResultAsync reports the outcome as a separate
        /// CalibrationResponse.
        /// </summary>
        Task<CalibrationState> StartCalibrationAsync();

        Task<CalibrationState> StopCalibrationAsync();

        /// <summary>
        /// Set the room type
        /// </summary>
        Task SetRoomTypeAsync(WavesRoomTypesEnum wavesRoomTypesEnum);

        /// <summary>
        /// Retrieve the room type
        /// </summary>
        /// <returns>Room Type</returns>
        Task<WavesRoomTypesEnum> GetRoomTypeAsync();

        /// <summary>
        /// Retrieve the default flow rate for the corresponding room type
        /// </summary>
        /// <param name="wavesRoomType">Room type to retrieve default flow rate from</param>
        /// <returns>Default flow rate</returns>
        Task<int> GetDefaultFlowRateAsync(WavesRoomTypesEnum wavesRoomType);

        /// <summary>
        /// Breeze settings are read and written with the same model.
        /// </summary>
        Task<BreezeSettings> GetBreezeSettingsAsync();

        Task SetBreezeSettingsAsync(BreezeSettings breezeSettings);
    }
}
