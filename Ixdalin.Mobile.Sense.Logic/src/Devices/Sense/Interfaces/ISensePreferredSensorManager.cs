using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface ISensePreferredSensorManager
{
    /// <summary>
    /// Comfort index and manual decision settings on a Sense.
    /// </summary>
    Task<Response<ComfortIndexSettingsResponse>> GetComfortIndexSettingsAsync();
    Task<Response> UpdateComfortIndexSettingsAsync(ComfortIndexSettingsResponse comfortIndexSettings);
    Task<Response<ManualDecisionSettingsResponse>> GetManualDecisionSettings();
    Task<Response> SetManualDecisionSettings(ManualDecisionSettingsResponse response);
}
