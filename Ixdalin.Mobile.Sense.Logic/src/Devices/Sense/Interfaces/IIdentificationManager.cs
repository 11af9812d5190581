using Ixdalin.Mobile.Sdk.Core.Models;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <remarks>
///     Component is similar for both Sense and HealthboxGo.
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface IIdentificationManager
{
    /// <summary>
    /// The flag tells whether the phone is joined to the device directly, which decides how the
    /// request is sent.
    /// </summary>
    Task<Response> StartIdentifyingAsync(bool isPhoneConnectedToDevice);

    Task<Response> StopIdentifyingAsync(bool isPhoneConnectedToDevice);
}
