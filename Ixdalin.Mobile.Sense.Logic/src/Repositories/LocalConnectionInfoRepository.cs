using System.Collections.Concurrent;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Logic.Repositories;

/// <summary>
/// The address a device answers on is kept in memory (it is found again by pinging), while the API
/// key a device handed out at authorisation is stored in the preferences and reused: a connection
/// set without a key gets the stored one, and removing a connection keeps the key.
/// </summary>
internal class LocalConnectionInfoRepository : ILocalConnectionInfoRepository
{
    private readonly ConcurrentDictionary<Guid, SecuredLocalConnectionInfo> _connections = new();
    private readonly ISettingsManager _settingsManager;

    public LocalConnectionInfoRepository(ISettingsManager settingsManager)
    {
        _settingsManager = settingsManager;
    }

    public SecuredLocalConnectionInfo? GetLocalConnectionInfoForId(Guid id)
    {
        if (!_connections.TryGetValue(id, out var connection))
        {
            return null;
        }

        return string.IsNullOrEmpty(connection.ApiKey)
            ? new SecuredLocalConnectionInfo(connection.IpAddress, GetApiKeyById(id))
            : connection;
    }

    public string? GetApiKeyById(Guid id)
    {
        var apiKey = _settingsManager.GetSettingValue(PreferenceConstants.LocalApiKeyPrefix + id, (string)null);
        return string.IsNullOrEmpty(apiKey) ? null : apiKey;
    }

    public void SetLocalConnectionInfoForId(Guid id, SecuredLocalConnectionInfo service)
    {
        _connections[id] = service;

        if (!string.IsNullOrEmpty(service.ApiKey))
        {
            _settingsManager.SetSettingValue(PreferenceConstants.LocalApiKeyPrefix + id, service.ApiKey);
        }
    }

    public void RemoveLocalConnectionInfoForId(Guid deviceId)
    {
        _connections.TryRemove(deviceId, out _);
    }
}
