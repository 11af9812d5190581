/*
 * Calls the device communicator API to link a Somfy account and discover its components. It gets
 * an authorization URL, exchanges the returned code for a result, checks whether discovery can
 * run, discovers components by type and protocol, and cleans up the user's link. Every call goes
 * through the inherited ApiRequest helper, and DTOs are mapped to SDK models where a mapper is
 * used.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Services;

using Core;
using Core.Api;
using Core.Logging;
using Core.Models;
using Core.Models.DeviceSync;
using IotData.Enums;
using IotData.Mappers;
using IotData.Models.DeviceSync;
using Refit;

public class DeviceSyncService : BaseService, IDeviceSyncService
{
    private readonly IDeviceSyncApi _deviceSyncApi;

    public DeviceSyncService()
    {
        _deviceSyncApi = RestServiceFactory.CreateService<IDeviceSyncApi>(ApiConfigurationConstants.DeviceCommunicator, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
    }

    /// <summary>
    /// Get a somfy authorization url 
    /// </summary>
    /// <param name="deviceId">
    /// Optional device ID
    /// </param>
    public async Task<DeviceAuthorizationUrl?> GetSomfyAuthorizationUrlAsync(Guid? deviceId = null)
    {
        // Passes a fixed provider string, the same one PostUserCleanUpAsync sends.
        var result = await ApiRequest(_deviceSyncApi.GetSomfyAuthorizationUrlAsync("openmoticssomfy", deviceId)).ConfigureAwait(false);
        // Returns null when the response or its URL is null, so callers never get a model without
        // a URL.
        return result?.AuthorizationUrl != null ? DeviceAuthorizationUrlMapper.ToModel(result) : null;
    }

    public async Task<DeviceAuthorizationResult?> GetSomfyAuthorisationResultAsync(string code)
    {
        var response = await ApiRequest(_deviceSyncApi.GetSomfyAuthorisationResultAsync(code)).ConfigureAwait(false);
        return response?.ToModel();
    }

    public async Task<ComponentsDiscovery?> DiscoverComponentsAsync(Guid deviceId, IEnumerable<SomfyComponentType> componentTypes,
        IEnumerable<ConnectionProtocolTypeEnum> protocolTypes)
    {
        // Component and protocol types are converted to their DTO enums and materialized as
        // arrays; empty sequences become empty arrays.
        var result = await ApiRequest(_deviceSyncApi.DiscoverComponentsAsync(
            deviceId,
            componentTypes.Select(c => c.ToDtoModel()).ToArray(),
            protocolTypes.Select(c => c.ToDtoModel()).ToArray())).ConfigureAwait(false);
        return result?.ToModel();
    }

    public async Task<SuccessResponse?> PostUserCleanUpAsync()
    {
        // The response is returned without mapping, unlike the other calls in this class.
        var result = await ApiRequest(_deviceSyncApi.PostUserCleanUpAsync("openmoticssomfy")).ConfigureAwait(false);

        return result;
    }

    public async Task<CanDiscoverComponents?> GetCanDiscoverComponents(Guid deviceId)
    {
        var result = await ApiRequest(_deviceSyncApi.GetCanDiscoverComponents(deviceId)).ConfigureAwait(false);
        return result?.ToModel();
    }
}
