using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// Silent mode, minimum ventilation level and CO2 limit settings.
/// </summary>
public interface IVentilationSetupManager
{
    /// <summary>
    /// Gets Silent Settings
    /// </summary>
    /// <returns>Response<SilentSettings></returns>
    Task<Response<SilentSettings>> GetSilentSettingsAsync();

    /// <summary>
    /// Updates Silent Settings
    /// </summary>
    /// <returns>Response</returns>
    Task<Response> UpdateSilentSettingsAsync(SilentSettings silentSettings);

    /// <summary>
    /// Gets Minimum Ventilation Level Percentage
    /// </summary>
    /// <returns>Response<double></returns>
    Task<Response<double>> GetMinimumVentilationLevelPercentageAsync();

    /// <summary>
    /// Sets Minimum Ventilation Level Percentage
    /// </summary>
    /// <param name="minimum">The system health quality minimum flow rate percentage</param>
    /// <returns>Response</returns>
    Task<Response> SetMinimumVentilationLevelPercentageAsync(double minimum);

    /// <summary>
    /// Sets Co2MaxValue
    /// </summary>
    /// <param name="value"></param>
    /// <returns>Response</returns>
    Task<Response> SetCo2MaxValueAsync(int value);

    /// <summary>
    /// Gets Co2MaxValue
    /// </summary>
    /// <returns>Response<double></returns>
    Task<Response<double>> GetCo2MaxValueAsync();
}
