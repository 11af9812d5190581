/*
 * Installation contract for a device that reads and updates its name and reads its icon. It also
 * sends restart, software update and factory reset commands.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IInstallationDetailsManager
{
    Task<Response<string>> GetDeviceNameAsync();
    Task<Response> UpdateDeviceNameAsync(string deviceName);
    Task<Response<string>> GetDeviceIconAsync();
    /// <summary>
    /// Restart and factory reset return a GlobalResult, while the software update returns only a
    /// Response.
    /// </summary>
    Task<Response<GlobalResult>> RestartDevice();
    Task<Response> UpdateSoftwareAsync();
    Task<Response<GlobalResult>> FactoryResetDeviceAsync();
}
