/*
 * Answers support questions about the user's linked devices: whether any of them has stored local
 * connection info, and how many alerts their local APIs report in total. Both methods read the
 * linked devices from the device repository and the connection info per device id.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public class SupportManager : ISupportManager
{
    private readonly IDeviceRepository _deviceRepository;
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;

    public SupportManager(IDeviceRepository deviceRepository, ILocalConnectionInfoRepository localConnectionInfoRepository, IHttpClientFactory clientFactory)
    {
        _deviceRepository = deviceRepository;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
    }

    /// <summary>
    /// Stops at the first device with connection info; with no linked devices it returns false.
    /// </summary>
    public bool CheckAtLeastOneLocalApiAvailable()
    {
        var devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);
        foreach (var device in devices)
        {
            var localConnectionInfoQuery = _localConnectionInfoRepository.GetLocalConnectionInfoForId(device.Id);
            if (localConnectionInfoQuery is not null)
            {
                return true;
            }
        }

        return false;
    }

    public async Task<Response<int>> GetTotalAlertCountAsync()
    {
        int totalAlertCount = 0;
        var tasks = new List<Task>();

        var devices = _deviceRepository.GetDevices(DeviceOriginEnum.LinkedToUser);
        foreach (var device in devices)
        {
            // One task per device runs on the thread pool, so the devices are queried
            // concurrently, and Task.WhenAll waits for all of them.
            tasks.Add(Task.Run(async () =>
            {
                var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(device.Id);
                if (connection is not null)
                {
                    // A device whose call throws, or that has no connection info, adds nothing.
                    // With three devices reporting 2 errors, 3 errors and an exception, the total
                    // is 5.
                    try
                    {
                        var espService = _clientFactory.CreateEspServiceFor(connection);
                        var response = await espService.GetErrorListAsync().ConfigureAwait(false);
                        // Interlocked.Add keeps the shared counter correct when several tasks add
                        // at once.
                        Interlocked.Add(ref totalAlertCount, response.Count());
                    }
                    catch
                    {

                    }
                }
            }));
        }

        await Task.WhenAll(tasks);

        return ResponseFactory.AsResponse(totalAlertCount);
    }
}
