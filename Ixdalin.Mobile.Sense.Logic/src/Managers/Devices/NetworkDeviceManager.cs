/*
 * Finds devices on the local network through the device search service, stores the mapped results
 * in the network device repository, and turns stored entries into working devices. The search
 * methods only fill the network repository; CreateWorkingDevicesFromNetworkDevices must be called
 * afterwards to push them into the shared device repository with LocalAPI connectivity and the
 * LocalConnection origin. GetCachedDevicesOnNetworkByType reads the stored results without
 * searching again.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Utility.DeviceSearch.Models;
using Ixdalin.Utility.DeviceSearch.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices;

public class NetworkDeviceManager : INetworkDeviceManager
{
    private readonly IDeviceSearchService _deviceSearchService;
    private readonly INetworkDeviceRepository _networkDeviceRepository;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceFactory _deviceFactory;
    private readonly ILogger _logger;
    public NetworkDeviceManager(IDeviceSearchService deviceSearchService, INetworkDeviceRepository networkDeviceRepository, IDeviceRepository deviceRepository, IDeviceFactory deviceFactory, ILogger logger)
    {
        _deviceSearchService = deviceSearchService;
        _networkDeviceRepository = networkDeviceRepository;
        _deviceRepository = deviceRepository;
        _deviceFactory = deviceFactory;
        _logger = logger;
    }

    /// <summary>
    /// Reads whatever the network repository holds, so the result reflects the latest search; the
    /// devices are tagged LocalConnection, as MyLioDeviceManager tags account devices LinkedToUser.
    /// </summary>
    public void CreateWorkingDevicesFromNetworkDevices()
    {
        List<Device> networkDevices = _networkDeviceRepository.GetDevices();
        List<IDevice> workingDevices = networkDevices.Select(d => _deviceFactory.CreateDeviceFor(d, DeviceConnectivityEnum.LocalAPI, DeviceOriginEnum.LocalConnection)).ToList();
        _deviceRepository.UpdateDevices(workingDevices, DeviceOriginEnum.LocalConnection);
    }
    public async Task<Response<List<Device>>> FindDevicesOnNetworkAsync(CancellationToken cancellationToken)
    {
        try
        {
            // Searches for three product families; unlike the account queries in
            // MyLioDeviceManager, "GLUE" is not included.
            IEnumerable<IxdalinDevice> ixdalinDevices = await _deviceSearchService.SearchAsync(new List<string>() { DeviceType.Waves.GetDescription(), DeviceType.Sense.GetDescription(), DeviceType.HealthBoxGo.GetDescription() }, cancellationToken).ConfigureAwait(false);
            var devices = ixdalinDevices.Select(rd => DeviceMapper.ToModel(rd)).ToList();
            // This stored list is what the cached lookup and working-device creation read later.
            _networkDeviceRepository.UpdateDevices(devices);

            return new Response<List<Device>>(devices);
        }
        catch (Exception ex)
        {
            // Any exception from the search or mapping is logged and returned as an error
            // Response, and the network repository is not updated.
            _logger.LogError(ex);
            return ex.AsErrorResponse<List<Device>>();
        }
    }
    public async Task<Response<List<Device>>> FindDevicesOnNetworkByTypeAsync(CancellationToken cancellationToken, DeviceType type)
    {
        try
        {
            // Same flow as the full search but for a single family, and its results go to the same
            // repository, so a by-type search changes what CreateWorkingDevicesFromNetworkDevices
            // and the cached lookup see.
            IEnumerable<IxdalinDevice> ixdalinDevices = await _deviceSearchService.SearchAsync(new List<string>() { type.GetDescription() }, cancellationToken).ConfigureAwait(false);
            var devices = ixdalinDevices.Select(rd => DeviceMapper.ToModel(rd)).ToList();
            _networkDeviceRepository.UpdateDevices(devices);

            return new Response<List<Device>>(devices);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<List<Device>>();
        }
    }

    /// <summary>
    /// Filters the stored devices without a network search; an empty list comes back when none of
    /// that type are stored.
    /// </summary>
    public List<Device> GetCachedDevicesOnNetworkByType(DeviceType type)
    {
        return _networkDeviceRepository.GetDevices().Where(d => d.DeviceType == type).ToList();
    }
}
