/*
 * Authorises against a device at an IP address, either with a cancellation token or with a
 * manually entered code.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface IAuthorisationManager
{
    Task<Response> AuthorizeAsync(CancellationToken cancellationToken, bool isConnectedToDevice, string ipAddress);

    Task<Response> AuthorizeAsync(string manualCode, bool isConnectedToDevice, string ipAddress);
}
