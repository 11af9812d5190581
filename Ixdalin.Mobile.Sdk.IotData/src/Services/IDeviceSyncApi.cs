/*
 * Describes the device-sync endpoints: getting an authorization URL, reading the authorization
 * result for a code, discovering a device's components, checking whether discovery is possible,
 * and a cleanup call. The internal Refit interface uses DTO enums such as ComponentType and
 * ProtocolType. The public IDeviceSyncService exposes Core.Models and Enums types instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	[Headers("Accept: application/json")]
	interface IDeviceSyncApi
	{
		/// <summary>
		/// Both values go in the query string. type defaults to "openmoticssomfy" and deviceId is
		/// optional.
		/// </summary>
		[Get("/v1/device-sync/auth-url")]
		Task<DeviceAuthorizationUrlDto> GetSomfyAuthorizationUrlAsync([Query] string type = "openmoticssomfy", [Query]Guid? deviceId = null);

		[Get("/v1/device-sync/auth-result")]
		Task<DeviceAuthorizationResultDto> GetSomfyAuthorisationResultAsync([Query] string code);

		/// <summary>
		/// CollectionFormat.Multi repeats the key for each value, so two types give
		/// componentType=A&amp;componentType=B.
		/// </summary>
		[Get("/v1/device-sync/discover-components")]
		Task<ComponentsDiscoveryDto> DiscoverComponentsAsync([Query] Guid deviceId, [Query(CollectionFormat.Multi)]IEnumerable<ComponentType> componentType, [Query(CollectionFormat.Multi)]IEnumerable<ProtocolType> protocolType);

		[Post("/v1/device-sync/cleanup")]
		Task<SuccessResponse> PostUserCleanUpAsync([Query]string type = "openmoticssomfy");

        [Get("/v1/device-sync/can-discover-components")]
        Task<CanDiscoverComponentsDto> GetCanDiscoverComponents([Query] Guid deviceId);
	}

	public interface IDeviceSyncService
	{
		Task<Core.Models.DeviceSync.DeviceAuthorizationUrl> GetSomfyAuthorizationUrlAsync(Guid? deviceId = null);
		Task<Core.Models.DeviceSync.DeviceAuthorizationResult> GetSomfyAuthorisationResultAsync(string code);
		Task<Core.Models.DeviceSync.ComponentsDiscovery> DiscoverComponentsAsync(Guid deviceId, IEnumerable<Enums.SomfyComponentType> componentTypes, IEnumerable<Core.Models.ConnectionProtocolTypeEnum> protocolTypes);
		Task<SuccessResponse> PostUserCleanUpAsync();
        Task<Core.Models.DeviceSync.CanDiscoverComponents> GetCanDiscoverComponents(Guid deviceId);
    }
}
