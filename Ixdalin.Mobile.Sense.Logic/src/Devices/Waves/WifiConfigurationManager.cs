/*
 * Queries a device's Wi-Fi setup over its local connection and its registered details through a
 * device service. The three Wi-Fi methods look up the stored local connection by the device id.
 * When none is stored, they return a NoConnectionInfo error without a network call; otherwise they
 * build an ESP service client for that connection and make one read. The two detail methods skip
 * the local lookup and ask the device service by id instead. Every method logs a caught exception
 * and returns it as an error response rather than throwing.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves;

internal class WifiConfigurationManager : IWifiConfigurationManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IDeviceService _deviceService;
    private readonly IHttpClientFactory _clientFactory;
    private readonly ILogger _logger;
    /// <summary>
    /// Keys both the local connection lookup and the device-service calls; only the id is kept
    /// here, not a Device.
    /// </summary>
    private readonly Guid _deviceId;
    internal WifiConfigurationManager(Guid id,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IDeviceService deviceService,
        IHttpClientFactory clientFactory,
        ILogger logger)
    {
        _deviceId = id;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _deviceService = deviceService;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    public async Task<Response<WifiConfiguration>> GetWifiConfigurationAsync()
    {
        // The connection is looked up again on each call, so a connection stored or removed after
        // construction takes effect at once.
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection is null)
        {
            return new Response<WifiConfiguration>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            // Because of ConfigureAwait(false), the mapping below may run off the caller's
            // synchronization context.
            var response = await espService.GetWifiConfigurationAsync().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<WifiConfiguration>();
        }
    }

    public async Task<Response<ClientModeStatus>> GetClientModeStatus()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection is null)
        {
            return new Response<ClientModeStatus>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            // Client-mode status and access-point status come from separate calls on the same ESP
            // service.
            var response = await espService.GetClientModeInformationAsync().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<ClientModeStatus>();
        }
    }

    public async Task<Response<ApModeStatus>> GetAPModeStatus()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection is null)
        {
            return new Response<ApModeStatus>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            var response = await espService.GetApModeInformationAsync().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<ApModeStatus>();
        }
    }

    public async Task<Response<DeviceDetails>> GetDeviceDetailsAsync()
    {
        try
        {
            // No local connection is needed here, so this can succeed even when the Wi-Fi methods
            // return NoConnectionInfo.
            var details = await _deviceService.GetDeviceDetailsAsync(_deviceId).ConfigureAwait(false);
            return details.AsResponse();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse<DeviceDetails>();
        }
    }

    public async Task<Response<string>> GetWarrantyNumber()
    {
        try
        {
            // The full details are fetched but only WarrantyNumber is kept; if the details come
            // back null, the property access throws and the catch returns an error response.
            var deviceDetails = await _deviceService.GetDeviceDetailsAsync(_deviceId).ConfigureAwait(false);
            return deviceDetails.WarrantyNumber.AsResponse();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception);
            return exception.AsErrorResponse<string>();
        }
    }
}
