/*
 * Per-device error contract covering the alert count, the error list, and a restart command whose
 * outcome comes back as a GlobalResult.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface IErrorManager
{
    Task<Response<int>> GetAlertCountAsync();
    Task<Response<List<Error>>> GetErrorListAsync();

    /// <summary>
    /// Restart GC by command
    /// </summary>
    /// <returns></returns>
    Task<Response<GlobalResult>> RestartDevice();
}
