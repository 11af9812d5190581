/*
 * Keeps the list of devices linked to the user account, loading it from memory, then the file
 * cache, then the device service, and pushes each cache or service load into the device repository
 * as working devices. The list lives in _devices and in the LazyBarrel entry DevicesForUser with
 * the DeviceData expiry. ClearCache drops both, and ClearCacheAndReload also clears the
 * repository, fetches again and publishes DevicesReloaded. Publishing DeviceConfigurationChanged
 * or UserLoggedOut triggers that full reload. Detailed device info is fetched straight from the
 * service without caching.
 */
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices;

public class MyLioDeviceManager : IMyLioDeviceManager
{
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceService _deviceService;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IDeviceFactory _deviceFactory;
    private readonly ILogger _logger;
    private readonly IAnalyticsLogger _analyticsLogger;
    /// <summary>
    /// In-memory copy of the linked devices; null means not loaded yet or cleared, and it is the
    /// first source LoadDevicesLinkedToAccountAsync checks.
    /// </summary>
    private List<Device> _devices;
    public MyLioDeviceManager(IEventAggregator eventAggregator,
        IDeviceService deviceService,
        IDeviceRepository deviceRepository,
        IDeviceFactory deviceFactory,
        ILogger logger,
        IAnalyticsLogger analyticsLogger)
    {
        _eventAggregator = eventAggregator;
        _deviceService = deviceService;
        _deviceRepository = deviceRepository;
        _deviceFactory = deviceFactory;
        _logger = logger;
        _analyticsLogger = analyticsLogger;
        // Both events run the same reload, so an unlink through DeviceLinkingManager or a logout
        // refreshes the list and the repository.
        _eventAggregator.GetEvent<DeviceConfigurationChanged>().Subscribe(async () => await ClearCacheAndReload());
        _eventAggregator.GetEvent<UserLoggedOut>().Subscribe(async () => await ClearCacheAndReload());
    }   
    public void ClearCache()
    {
        // Must run before _devices is set to null, because it reads _devices to find which serial
        // keys to check.
        ClearInitializingCache();
        _devices = null;
        LazyBarrel.Current.Empty(CacheConstants.DevicesForUser);
    }
    public async Task ClearCacheAndReload()
    {
        _deviceRepository.ClearDevices();
        // ClearCache empties the disk entry too, so the load that follows goes past both caches to
        // the service.
        ClearCache();                   
        await LoadDevicesLinkedToAccountAsync();
        _eventAggregator.GetEvent<DevicesReloaded>().Publish();
    }
    public async Task<Response<List<Device>>> LoadDevicesLinkedToAccountAsync()
    {        
        try
        {
            // A memory hit returns at once without calling UpdateDeviceRepository, so the
            // repository is refreshed only on cache or service loads.
            if (_devices != null)
            {
                return _devices.AsResponse();
            }

            // The disk cache is used only when the entry exists and is unexpired; otherwise the
            // service is called, which also rewrites the entry.
            if (LazyBarrel.Current.Exists(CacheConstants.DevicesForUser) && !LazyBarrel.Current.IsExpired(CacheConstants.DevicesForUser))
            {
                _devices = LazyBarrel.Current.Get<List<Device>>(CacheConstants.DevicesForUser);
            }
            else
            {
                await LoadDevicesFromService().ConfigureAwait(false);
            }

            return UpdateDeviceRepository();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            // A serialization error means the cached list could not be read back, so the cache is
            // dropped and the list fetched from the service instead; any other error becomes an
            // error response.
            if (ex is Newtonsoft.Json.JsonSerializationException)
            {
                ClearCache();
                await LoadDevicesFromService().ConfigureAwait(false);
                return UpdateDeviceRepository();
            }
            return ex.AsErrorResponse<List<Device>>();
        }
    }
    public async Task<Response<List<DeviceDetails>>> GetDeviceDetailsOfDevicesLinkedToAccountAsync()
    {
        try
        {
            // Asks for the same four product families as LoadDevicesFromService: the three
            // DeviceType descriptions plus the literal "GLUE".
            var details = await _deviceService.GetCurrentUserDevicesDetailedAsync(new UserDevicesRequest()
            {
                ProductFamilies = new[] {
                    DeviceType.Waves.GetDescription(),
                    DeviceType.Sense.GetDescription(),
                    "GLUE",
                    DeviceType.HealthBoxGo.GetDescription()
                }
            }).ConfigureAwait(false);

            return details.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<List<DeviceDetails>>();
        }
    }
    /// <summary>
    /// Maps each device in _devices to a working device, with Server connectivity only when
    /// IsOnline is true, and hands them to the repository under the LinkedToUser origin. If
    /// _devices is null, Select throws and the catch returns an error response.
    /// </summary>
    private Response<List<Device>> UpdateDeviceRepository()
    {
        Response<List<Device>> response;
        try
        {
            // A device counts as reachable through the cloud (Server) only when IsOnline is true;
            // null or false gives None.
            var devices = _devices.Select(device => _deviceFactory.CreateDeviceFor(device, device.IsOnline.GetValueOrDefault() ? DeviceConnectivityEnum.Server : DeviceConnectivityEnum.None, DeviceOriginEnum.LinkedToUser)).ToList();
            _deviceRepository.UpdateDevices(devices, DeviceOriginEnum.LinkedToUser);
            response = _devices.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            response = ex.AsErrorResponse<List<Device>>();
        }
        return response;
    }

    private async Task LoadDevicesFromService()
    {
        try
        {
            _devices = await _deviceService.GetCurrentUserDevicesAsync(new UserDevicesRequest()
            {
                ProductFamilies = new[] {
                    DeviceType.Waves.GetDescription(),
                    DeviceType.Sense.GetDescription(),
                    "GLUE",
                    DeviceType.HealthBoxGo.GetDescription()
                }
            }).ConfigureAwait(false);

            // One analytics event per device, carrying its type, serial and the current UTC time
            // in a single string.
            foreach (var device in _devices)
            {
                _analyticsLogger.TrackEvent("Device retrieved using LoadDevicesLinkedToAccountAsync", new Dictionary<string, object>() { { "Information", $"{device.DeviceType} - {device.SerialNumber} - {DateTime.UtcNow}" } });
            }

            LazyBarrel.Current.Add(CacheConstants.DevicesForUser, _devices, CacheConstants.Expirations.DeviceData);
        }
        catch (Exception ex)
        {
            // Errors are only logged here; _devices keeps its earlier value and the cache is not
            // written, leaving UpdateDeviceRepository to turn a null list into an error response.
            _logger.LogError(ex);
        }
    }
    /// <summary>
    /// Removes the per-device AddedDeviceSerial entries written by DeviceLinkingManager once they
    /// have expired; missing or unexpired entries stay, and null devices in the list are skipped.
    /// </summary>
    private void ClearInitializingCache()
    {
        if(_devices == null) 
            return;
        var keys = _devices
            .Where(d => d is not null)
            .Select(x => CacheConstants.AddedDeviceSerial + x.SerialNumber);

        List<string> expiredKeys = new();
        foreach (var key in keys)
        {
            if (LazyBarrel.Current.Exists(key) &&
                LazyBarrel.Current.IsExpired(key))
            {
                expiredKeys.Add(key);
            }
        }

        if (expiredKeys.Any())
        {
            LazyBarrel.Current.Empty(expiredKeys.ToArray());
        }
    }
}
