using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;

/// <remarks>
///     Only exposed view the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface IVentilationDashboardManager : IDashboardManager
{
    /// <summary>
    /// Boost takes a percentage and a duration given in seconds, not minutes.
    /// </summary>
    Task<Response> StartBoostAsync(int percentage, int durationInSeconds);

    Task<Response> StopBoostAsync();

    Task<Response<BoostResponse>> GetBoostSettingsAsync();

    /// <summary>
    /// The ventilation profile reads and writes use the same enum.
    /// </summary>
    Task<Response<VentilationProfileEnum>> GetVentilationProfile();

    Task<Response> SetVentilationProfile(VentilationProfileEnum profile);
}
