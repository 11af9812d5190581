using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface ISenseInstallationDetailsManager
{
    Task<Response<SenseInstallationDetails>> GetInstallationDetailsAsync();
}
