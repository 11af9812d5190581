/*
 * Stores local connection info per device id, with get, set and remove, and a direct API key read;
 * both reads can return null.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Repositories;

public interface ILocalConnectionInfoRepository
{
    SecuredLocalConnectionInfo? GetLocalConnectionInfoForId(Guid id);

    string? GetApiKeyById(Guid id);

    void SetLocalConnectionInfoForId(Guid id, SecuredLocalConnectionInfo service);

    void RemoveLocalConnectionInfoForId(Guid deviceId);
}
