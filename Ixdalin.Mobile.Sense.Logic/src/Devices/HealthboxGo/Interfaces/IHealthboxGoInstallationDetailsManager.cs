using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface IHealthboxGoInstallationDetailsManager
{
    /// <summary>
    /// Reads the installation details stored on a HealthboxGo unit.
    /// </summary>
    Task<Response<HealthboxGoInstallationDetails>> GetInstallationDetailsAsync();
}
