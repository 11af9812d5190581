/*
 * Links and unlinks the current user account and one device fixed at construction, through the
 * device service. Linking builds a request from the device plus the API key stored for its
 * DeviceId, and on success records the serial in the file cache with the DeviceInitialising
 * expiry. Unlinking calls the service, removes the device from the local repository and publishes
 * DeviceConfigurationChanged, which MyLioDeviceManager answers with a full reload. Both methods
 * report outcomes as Response values instead of throwing.
 */
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Generic;

internal class DeviceLinkingManager : IDeviceLinkingManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IDeviceService _deviceService;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IEventAggregator _eventAggregator;
    private readonly ILogger _logger;
    /// <summary>
    /// The single device every call on this instance acts on; its DeviceId selects the API key and
    /// the repository entry, and its SerialNumber forms the cache key.
    /// </summary>
    private readonly Device _device;

    internal DeviceLinkingManager(Device device, ILocalConnectionInfoRepository localConnectionInfoRepository, IDeviceService deviceService, IDeviceRepository deviceRepository, IEventAggregator eventAggregator, ILogger logger)
    {
        _device = device;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _deviceService = deviceService;
        _deviceRepository = deviceRepository;
        _eventAggregator = eventAggregator;
        _logger = logger;
    }

    public async Task<Response> AddDeviceToAccountAsync()
    {
        try
        {
            // The API key is looked up by DeviceId in the local connection info repository and
            // passed into the mapper together with the device.
            var userLinkToDeviceRequest = _device.ToUserLinkToDeviceRequest(_localConnectionInfoRepository.GetApiKeyById(_device.DeviceId));

            var result = await _deviceService.LinkUserToDeviceAsync(userLinkToDeviceRequest);
            if (!result.Success)
            {
                return new Response(AppErrorConstants.DeviceLinkingFailed);
            }

            // Keyed as AddedDeviceSerial plus the serial, so each device gets its own entry; it is
            // written only after a successful link, not when the already-attached case below is
            // accepted.
            LazyBarrel.Current.Add(CacheConstants.AddedDeviceSerial + _device.SerialNumber, _device.SerialNumber, CacheConstants.Expirations.DeviceInitialising);
        }
        catch(SdkException<Sdk.Core.Api.ValidationErrorResponse> sdkException)
        {
            // When any returned validation error carries this code, the catch falls through to the
            // success Response at the end, so an already attached device counts as linked; other
            // validation errors are returned without logging.
            if (sdkException.ResponseContent.Errors.All(e => e.Code != "E1047")) // Device could not be attached to the current user because it is already attached
            {
                return sdkException.AsErrorResponse();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse();
        }
        return new Response();
    }

    public async Task<Response> RemoveDeviceFromAccountAsync()
    {
        try
        {
            var userUnlinkFromDeviceRequest = _device.ToUserUnlinkFromDeviceRequest();

            var response = await _deviceService.UnlinkCurrentUserFromDeviceAsync(userUnlinkFromDeviceRequest);
            // Local removal and the event happen whatever the service response reports, and only
            // the returned Response carries that outcome; an exception from the service skips
            // both.
            _deviceRepository.RemoveDeviceById(_device.DeviceId);
            _eventAggregator.GetEvent<DeviceConfigurationChanged>().Publish();
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse();
        }
    }
}
