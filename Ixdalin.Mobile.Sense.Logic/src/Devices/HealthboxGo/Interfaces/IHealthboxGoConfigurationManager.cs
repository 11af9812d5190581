using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface IHealthboxGoConfigurationManager : IConfigurationManager
{
    /// <summary>
    /// Reads whether the device has been configured, as a yes-or-no answer.
    /// </summary>
    Task<Response<bool>> GetConfigurationStateAsync();
    /// <summary>
    /// Writes the configured state as an enum rather than a bool.
    /// </summary>
    Task<Response> SetConfigurationStateAsync(HealthboxGoConfiguredStateEnum state);
}
