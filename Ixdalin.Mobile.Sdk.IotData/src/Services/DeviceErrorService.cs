/*
 * Fetches a device's component failures from the data API and keeps only those with Error or
 * Critical severity. The per-component method reuses that fetch. For Somfy devices it also narrows
 * the list to entries whose MAC address matches the component's. For other device types it turns a
 * null result into an empty list.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Services;

using Core;
using Core.Api;
using Core.Models;
using IotData.Models;
using Refit;

internal class DeviceErrorService : BaseService, IDeviceErrorService
{
    private readonly IDeviceErrorApi _deviceErrorApi;


    public DeviceErrorService()
    {
        _deviceErrorApi =  RestServiceFactory.CreateService<IDeviceErrorApi>(ApiConfigurationConstants.Data, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
    }

    public async Task<List<ComponentFailure>?> GetComponentFailuresAsync(DeviceType deviceType, string serial)
    {
        // The device type is sent as the string returned by GetDescription, not as the enum value.
        var failures = await ApiRequest(_deviceErrorApi.GetComponentFailuresAsync(deviceType.GetDescription(), serial)).ConfigureAwait(false);

        return failures?.Where(f => f.Severity is FailureSeverityEnum.Error or FailureSeverityEnum.Critical)?.ToList();
    }

    public async Task<List<ComponentFailure>?> GetComponentFailuresForComponentAsync(Component component)
    {
        var failures = await GetComponentFailuresAsync(component.ConnectedDeviceType, component.SerialNumber);

        if (component.ConnectedDeviceType != DeviceType.Somfy)
        {
            // Non-Somfy components get an empty list in place of null, while the Somfy path below
            // passes null back unchanged.
            return failures?.Where(f => f.Severity is FailureSeverityEnum.Error or FailureSeverityEnum.Critical)?.ToList() ?? new List<ComponentFailure>();
        }

        // Null and empty results are returned as they are, so no MAC filtering is needed.
        if (failures == null || !failures.Any())
        {
            return failures;
        }

        return failures.Where(c => c.MacAddress == component.MacAddress).ToList();
    }
}
