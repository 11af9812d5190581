/*
 * Adds the device to, or removes it from, the user's account.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IDeviceLinkingManager
{
    Task<Response> AddDeviceToAccountAsync();
    Task<Response> RemoveDeviceFromAccountAsync();
}
