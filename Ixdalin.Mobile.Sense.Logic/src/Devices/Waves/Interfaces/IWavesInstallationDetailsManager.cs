using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;

/// <summary>
/// Installation details for Waves devices; this contract stands alone and does not extend the
/// shared installation details manager.
/// </summary>
public interface IWavesInstallationDetailsManager
{
    /// <summary>
    /// Sets nominal flow rate
    /// </summary>
    /// <param name="flowrate"></param>
    /// <returns></returns>
    Task<Response> SetNominalFlowRate(double flowrate);

    /// <summary>
    /// Gets installation details
    /// </summary>
    /// <returns></returns>
    Task<Response<WavesInstallationDetails>> GetInstallationDetailsAsync();

    /// <summary>
    /// Updates the global constellation icon
    /// </summary>
    /// <param name="icon"></param>
    /// <returns></returns>
    Task<Response> UpdateGlobalConstellationIconAsync(string icon);

    /// <summary>
    /// Gets the room type configurated for global constellation
    /// </summary>
    /// <returns></returns>
    Task<Response<WavesRoomTypesEnum>> GetRoomType();
}
