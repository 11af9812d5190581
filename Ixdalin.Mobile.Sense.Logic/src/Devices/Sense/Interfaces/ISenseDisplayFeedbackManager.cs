using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface ISenseDisplayFeedbackManager
{
    /// <summary>
    /// The update takes the same response type the read returns, so a read, edit and write cycle
    /// needs no mapping.
    /// </summary>
    Task<Response<LedFeedbackSettingsResponse>> GetLedFeedbackSettingsAsync();
    Task<Response> UpdateLedFeedbackSettingsAsync(LedFeedbackSettingsResponse ledFeedbackSettingsResponse);
}
