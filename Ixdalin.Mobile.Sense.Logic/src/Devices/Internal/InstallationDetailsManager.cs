/*
 * Runs installation-level actions for one device, fixed by DeviceId: factory reset, restart,
 * software update and reading or changing the device name. Reset, restart and update look up the
 * stored local connection for DeviceId, build an ESP service from the HTTP client factory and turn
 * the outcome, or any exception, into a Response. Name reads prefer the remote device details when
 * the internet check passes and fall back to the constellation manager. Name writes go to the
 * constellation first and then to the remote details. Exceptions caught inside the try blocks are
 * logged and returned as error responses.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal;

internal class InstallationDetailsManager : IInstallationDetailsManager
{
    #region Private Fields ###########################################################################

    private readonly IDeviceService _deviceService;
    private readonly IConnectivityManager _connectivityManager;
    private readonly ILogger _logger;

    #endregion #######################################################################################

    #region Protected Properties #####################################################################

    protected readonly ILocalConnectionInfoRepository LocalConnectionInfoRepository;
    protected readonly IUnitsManager UnitsManager;
    protected readonly IConstellationManager ConstellationManager;

    protected readonly IHttpClientFactory ClientFactory;
    protected readonly Guid DeviceId;

    /// <summary>
    /// Each read starts a new connectivity check, so every await of IsConnected queries again and
    /// nothing is cached.
    /// </summary>
    private Task<bool> IsConnected => _connectivityManager.HasValidInternetConnectionAsync();

    #endregion #######################################################################################

    #region Construction ##############################################################################

    internal InstallationDetailsManager(Guid deviceId, IDeviceService deviceService, ILocalConnectionInfoRepository localConnectionInfoRepository,
        IUnitsManager unitsManager, IConstellationManager constellationManager, IConnectivityManager connectivityManager,
        IHttpClientFactory clientFactory, ILogger logger)
    {
        _deviceService = deviceService;
        _connectivityManager = connectivityManager;
        _logger = logger;
        DeviceId = deviceId;
        LocalConnectionInfoRepository = localConnectionInfoRepository;
        UnitsManager = unitsManager;
        ConstellationManager = constellationManager;
        ClientFactory = clientFactory;
    }

    #endregion #######################################################################################

    #region IInstallationDetailsManager Impl #########################################################

    public async Task<Response<GlobalResult?>> FactoryResetDeviceAsync()
    {
        var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
        // Without stored connection info the method returns the NoConnectionInfo error at once and
        // makes no network call.
        if (connection == null!)
            return new Response<GlobalResult?>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var espService = ClientFactory.CreateEspServiceFor(connection);

            // ConfigureAwait(false) lets the rest of the method continue off the captured context.
            // An exception thrown by the call is caught below and returned as an error response.
            var response = await espService.DeviceFactoryResetAsync().ExecuteBlockingCall().ConfigureAwait(false);

            return response.AsResponse(); 
        }
        catch (Exception e)
        {
            _logger.LogError(e);

            return e.AsErrorResponse<GlobalResult?>();
        }
    }

    /// <summary>
    /// The icon always comes from the constellation, with no connectivity check.
    /// </summary>
    public Task<Response<string?>> GetDeviceIconAsync() => ConstellationManager.GetGlobalConstellationIconAsync();

    public async Task<Response<string?>> GetDeviceNameAsync()
    {
        // When online, the remote name is tried first and any failure falls back to the
        // constellation name. When offline, the constellation is asked directly. Exceptions from
        // the connectivity check or the constellation calls are not caught here.
        if (await IsConnected)
        {
            var response = await this.GetRemoteDeviceNameAsync();

            if (!response.IsSuccess)
                response = await this.ConstellationManager.GetGlobalConstellationDeviceNameAsync();

            return response;
        }

        return await this.ConstellationManager.GetGlobalConstellationDeviceNameAsync();
    }

    public async Task<Response<GlobalResult?>> RestartDevice()
    {
        var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
        if (connection == null!)
            return new Response<GlobalResult?>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var espService = ClientFactory.CreateEspServiceFor(connection);

            var response = await espService.DeviceResetAsync().ExecuteBlockingCall().ConfigureAwait(false);

            return response.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);

            return e.AsErrorResponse<GlobalResult?>();
        }
    }

    public async Task<Response> UpdateSoftwareAsync()
    {
        var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
        // This is a Response<GlobalResult?> returned through the non-generic Response return type.
        if (connection == null!)
            return new Response<GlobalResult?>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var espService = ClientFactory.CreateEspServiceFor(connection);

            await espService.UpdateSoftwareAsync().ExecuteBlockingCall().ConfigureAwait(false);
            
            // The result of the update call is discarded. Success is reported whenever no
            // exception was thrown.
            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);

            return e.AsErrorResponse();
        }
    }

    public async Task<Response> UpdateDeviceNameAsync(string deviceName)
    {
        try
        {
            // The constellation is updated first, and its failure response is returned unchanged,
            // so the remote details are never touched in that case. If the remote update throws
            // after this succeeds, the constellation keeps the new name while the caller gets an
            // error.
            var response = await this.ConstellationManager.UpdateGlobalConstellationDeviceNameAsync(deviceName);
            if (!response.IsSuccess)
            {
                return response;
            }

            // When offline, only the constellation name changes, and the method still reports
            // success.
            if (await IsConnected)
            {
                // This is a read-modify-write. The full details are fetched and only Name is
                // changed, so the other fields are written back as they were fetched.
                var deviceDetails = await _deviceService.GetDeviceDetailsAsync(DeviceId).ConfigureAwait(false);
                
                deviceDetails.Name = deviceName;
                
                await _deviceService.UpdateDeviceDetailsAsync(DeviceId, deviceDetails).ConfigureAwait(false);
            }

            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);

            return e.AsErrorResponse();
        }
    }

    #endregion #######################################################################################

    #region Private Methods ##########################################################################

    private async Task<Response<string?>> GetRemoteDeviceNameAsync()
    {
        try
        {
            // Exceptions here become an error response rather than propagating, which lets
            // GetDeviceNameAsync see IsSuccess as false and fall back.
            var details = await _deviceService.GetDeviceDetailsAsync(DeviceId).ConfigureAwait(false);

            return details.Name.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);

            return e.AsErrorResponse<string?>();
        }
    }

    #endregion #######################################################################################
}
