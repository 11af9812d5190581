using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface
    ICo2VentilationSetupManager : IVentilationSetupManager
{
    /// <summary>
    /// Adds CO2 sensor detection and breeze settings on top of the general ventilation setup.
    /// </summary>
    Task<Response<bool>> GetCo2SensorConnectedAsync();

    Task<Response<BreezeSettings>> GetBreezeSettingsAsync();

    Task<Response> SetBreezeSettingsAsync(BreezeSettings settings);
}
