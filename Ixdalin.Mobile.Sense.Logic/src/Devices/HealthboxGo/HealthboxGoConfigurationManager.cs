/*
 * Each device call looks up the local connection info for the device id, creates a HealthboxGo
 * service for it via CreateHealthboxGoServiceFor on the HTTP client factory, and awaits the call
 * through ExecuteBlockingCall. The outcome becomes a Response, and any exception is logged and
 * wrapped instead of thrown. Missing connection info fails fast with NoConnectionInfo before any
 * network call. Constellation reads and writes pass unchanged to IConstellationManager, and the
 * device name goes through IDeviceService, so neither needs connection info. The connection info
 * is looked up again on every call, so a changed repository entry is used the next time.
 */
using System.Net.Http;
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Repositories;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo;

/// <summary>
/// Configuration of one HealthboxGo over its local connection. Unlike Sense and Waves no setup
/// report is kept for this family, so starting a configuration and the client details need no
/// bookkeeping; whether the device is configured is a state stored on the device itself.
/// </summary>
internal class HealthboxGoConfigurationManager : IHealthboxGoConfigurationManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IConstellationManager _constellationManager;
    private readonly IHttpClientFactory _clientFactory;
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceService _deviceService;
    private readonly ILogger _logger;
    /// <summary>
    /// Only DeviceId is read, as the key into the connection repository and for the device service.
    /// </summary>
    private readonly Device _device;

    /// <summary>
    /// Keeps the collaborators as given, without null checks.
    /// </summary>
    internal HealthboxGoConfigurationManager(Device device,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IConstellationManager constellationManager,
        IEventAggregator eventAggregator,
        IHttpClientFactory clientFactory,
        ILogger logger,
        IDeviceService deviceService)
    {
        _device = device;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _constellationManager = constellationManager;
        _eventAggregator = eventAggregator;
        _clientFactory = clientFactory;
        _logger = logger;
        _deviceService = deviceService;
    }

    /// <summary>
    /// Filters the device's error list down to Critical severity: three errors of which one is
    /// Critical give a one-entry list, and no errors give an empty list with success. Without
    /// connection info the result is null with NoConnectionInfo, so test IsSuccess before reading
    /// Result.
    /// </summary>
    public async Task<Response<List<Error>>> CheckForCriticalDeviceErrorsAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection == null)
            return new Response<List<Error>>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            // Exceptions from creating the service or from the call itself end in the catch below.
            var response = await healthboxGoService.GetErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.Where(e => e.Severity == FailureSeverityEnum.Critical).ToList().AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<List<Error>>();
        }
    }

    /// <summary>
    /// Polls for critical errors until the token is cancelled and publishes DeviceErrorPresent on
    /// every round that finds one; rounds without connection info are skipped.
    /// </summary>
    public void StartListeningForCriticalDeviceErrors(CancellationToken cancellationToken)
    {
        // The started task is neither returned nor stored; the loop stops only through the token.
        Task.Factory.StartNew(async () =>
        {
            // The token is checked once per round and is not passed to Task.Delay, so a cancel
            // ends the loop only after the current delay.
            while (!cancellationToken.IsCancellationRequested)
            {
                var response = await CheckForCriticalDeviceErrorsAsync().ConfigureAwait(false);
                // IsSuccess is tested first, since the no-connection response carries a null
                // Result.
                if (response.IsSuccess && response.Result.Any())
                {
                    // The event has no payload and is published on every round in which the error
                    // persists, so subscribers can receive it many times.
                    _eventAggregator.GetEvent<DeviceErrorPresent>().Publish();
                }

                await Task.Delay(ManagerConstants.ErrorPollingDelayInMilliseconds);
            }
        }, TaskCreationOptions.LongRunning);
    }

    /// <summary>
    /// Follows the same lookup, service creation and error wrapping as the critical error check;
    /// only the device call differs.
    /// </summary>
    public async Task<Response> ClearDeviceErrorsAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection == null)
            return new Response(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            var response = await healthboxGoService.ClearErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse();
        }
    }

    /// <summary>
    /// These constellation members forward as they are. No device id is passed, so which device
    /// they reach is set by the injected IConstellationManager.
    /// </summary>
    public Task<Response> UpdateGlobalConstellationAddressAsync(Address address)
    {
        return _constellationManager.UpdateGlobalConstellationAddressAsync(address);
    }

    public Task<Response> UpdateGlobalConstellationLegislationCountryAsync(string legislationCountryCode)
    {
        return _constellationManager.UpdateGlobalConstellationLegislationCountryAsync(legislationCountryCode);
    }

    public Task<Response> UpdateGlobalConstellationDeviceNameAsync(string name)
    {
        return _constellationManager.UpdateGlobalConstellationDeviceNameAsync(name);
    }

    public Task<Response> UpdateGlobalConstellationIconAsync(string icon)
    {
        return _constellationManager.UpdateGlobalConstellationIconAsync(icon);
    }

    public Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync()
    {
        return _constellationManager.GetGlobalConstellationLegislationCountryCodeAsync();
    }

    public Task<Response<AddressResponse>> GetGlobalConstellationAddressAsync()
    {
        return _constellationManager.GetGlobalConstellationAddressAsync();
    }

    public void StartConfiguringDevice()
    {
        // No setup report exists for this family; the configured state is set on the device at
        // the end of the flow (SetConfigurationStateAsync).
    }

    public void UpdateClientDetails(string clientName)
    {
        // The client name only goes into setup reports, and this family has none.
    }

    /// <summary>
    /// Reads the full device details, changes only Name and writes them all back, so other fields
    /// keep the values just read; it needs no local connection.
    /// </summary>
    public async Task<Response> UpdateDeviceNameAsync(string deviceName)
    {
        try
        {
            var deviceDetails = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);
            deviceDetails.Name = deviceName;
            await _deviceService.UpdateDeviceDetailsAsync(_device.DeviceId, deviceDetails).ConfigureAwait(false);
            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }

    /// <summary>
    /// Forwarded unchanged; the string is not checked here.
    /// </summary>
    public Task<Response> UpdateGlobalTimeZoneAsync(string posixTimeZoneString)
    {
        return _constellationManager.UpdateGlobalTimeZoneAsync(posixTimeZoneString);
    }

    /// <summary>
    /// True only when the device reports Configured. Any other state gives false with success,
    /// while missing connection info gives false with an error, so IsSuccess tells the two apart.
    /// </summary>
    public async Task<Response<bool>> GetConfigurationStateAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection == null)
            return new Response<bool>(false, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            var response = await healthboxGoService.GetConfiguredStateAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return (response.State == HealthboxGoConfiguredStateEnum.Configured).AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<bool>();
        }
    }

    /// <summary>
    /// Writes the given state; the call's result is not read, so success means only that no
    /// exception was thrown.
    /// </summary>
    public async Task<Response> SetConfigurationStateAsync(HealthboxGoConfiguredStateEnum state)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection == null)
            return new Response(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            await healthboxGoService.SetConfiguredStateAsync(new ConfiguredStateRequest { State = state }).ExecuteBlockingCall().ConfigureAwait(false);
            return new Response();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse();
        }
    }
}
