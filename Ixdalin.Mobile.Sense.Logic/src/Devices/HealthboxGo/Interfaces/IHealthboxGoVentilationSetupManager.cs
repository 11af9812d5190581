using Ixdalin.Mobile.Sdk.Core.Models;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface IHealthboxGoVentilationSetupManager : ICo2VentilationSetupManager
{
    /// <summary>
    /// Flow rates are whole numbers here, while the implementation sends them to the device as
    /// doubles.
    /// </summary>
    Task<Response<int>> GetDefaultFlowRateAsync();

    Task<Response> SetDefaultFlowRateAsync(int nominal);

    /// <summary>
    /// Sets how strongly the unit reacts to humidity.
    /// </summary>
    Task<Response> SetH2oSensitivityAsync(SensitivityEnum value);

    Task<Response<SensitivityEnum>> GetH2oSensitivityAsync();
}
