/*
 * Reads and writes a Sense device's comfort-index and manual-decision settings over its local
 * connection. Each public method first looks up the stored local connection by the device's id.
 * When none exists, it returns a NoConnectionInfo error response without any network call.
 * Otherwise it builds a Sense service client from that connection, makes one call, and maps the
 * result or any logged exception into a Response. When the device returns manual-decision settings
 * with no limits, default limits are substituted and written back in the background through
 * SetManualDecisionSettings.
 */
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense;

/// <summary>
/// Holds one Device for its whole life but re-resolves the connection on every call, so a
/// connection stored after construction is used on the next call.
/// </summary>
internal class SensePreferredSensorManager : ISensePreferredSensorManager
{
    private const float DefaultLowCo2Sensor = 950;
    private const float DefaultHighCo2Sensor = 1350;

    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly ILogger _logger;
    /// <summary>
    /// Its DeviceId keys the connection lookup, and its FirmwareVersion is attached to every logged
    /// event.
    /// </summary>
    private readonly Device _device;

    internal SensePreferredSensorManager(Device device,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IHttpClientFactory clientFactory,
        ILogger logger)
    {
        _device = device;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    public async Task<Response<ComfortIndexSettingsResponse>> GetComfortIndexSettingsAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection is null)
        {
            return new Response<ComfortIndexSettingsResponse>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var senseService = _clientFactory.CreateSenseServiceFor(connection);
            // AsResponse wraps the service result as a success; an exception from creating the
            // client or from the call goes to the catch below instead.
            var result = await senseService.GetComfortIndexSettingsAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return result.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<ComfortIndexSettingsResponse>();
        }
    }

    public async Task<Response> UpdateComfortIndexSettingsAsync(ComfortIndexSettingsResponse comfortIndexSettings)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection is null)
        {
            return new Response(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            // Only Default and PreferredSensors are copied from the response model into the
            // request type the service takes.
            var comfortIndexSettingsRequest = new ComfortIndexSettingsRequest
            {
                Default = comfortIndexSettings.Default,
                PreferredSensors = comfortIndexSettings.PreferredSensors
            };

            var senseService = _clientFactory.CreateSenseServiceFor(connection);
            await senseService.SetComfortIndexSettingsAsync(comfortIndexSettingsRequest);
            // An empty Response means success; nothing is read back from the device after the
            // write.
            return new Response();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse();
        }
    }

    public async Task<Response<ManualDecisionSettingsResponse>> GetManualDecisionSettings()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection is null)
        {
            return new Response<ManualDecisionSettingsResponse>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var senseService = _clientFactory.CreateSenseServiceFor(connection);
            var response = await senseService.GetManualDecisionSettingsAsync().ExecuteBlockingCall().ConfigureAwait(false);

            // This check covers both a null and an empty limit list, and the logged event records
            // firmware and app versions.
            if (response.Limits.IsNullOrEmpty())
            {
                _logger.LogEvent(
                    "Empty ManualDecisionSettingsResponse on Sense", new Dictionary<string, string>()
                    {
                        { "deviceVersion", _device.FirmwareVersion },
                        { "appVersion", VersionTracking.CurrentVersion }
                    });

                // The caller gets the default limits at once, while the write back to the device
                // runs on the thread pool and is not awaited, so its outcome does not change what
                // this method returns.
                response.Limits = ManualDecisionSettingsResponseExtensions.GetDefaultLimits();
                Task.Run(async () => await SetManualDecisionSettings(response)).Forget();
            }

            return response.AsResponse();
        }

        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<ManualDecisionSettingsResponse>();
        }
    }

    public async Task<Response> SetManualDecisionSettings(ManualDecisionSettingsResponse response)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_device.DeviceId);
        if (connection is null)
        {
            return new Response<ManualDecisionSettingsResponse>(null, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var senseService = _clientFactory.CreateSenseServiceFor(connection);
            // Each limit becomes a ManualSensorRequest with the same sensor, low and high values;
            // an exception while building it, such as from a null Limits, is returned as an error
            // response by the catch.
            var manualDecisionSettingsRequest = new ManualDecisionSettingsRequest
            {
                Enable = response.Enable,
                Limits = response.Limits.Select(x => new ManualSensorRequest
                {
                    Sensor = x.Sensor,
                    Low = x.Low,
                    High = x.High
                }).ToList()
            };

            // This only logs: an empty list is still sent to the device below.
            if (manualDecisionSettingsRequest.Limits.IsNullOrEmpty())
            {
                _logger.LogEvent(
                    "Empty ManualDecisionSettingsRequest on Sense", new Dictionary<string, string>()
                    {
                        { "deviceVersion", _device.FirmwareVersion },
                        { "appVersion", VersionTracking.CurrentVersion }
                    });
            }

            // Only the first CO2 entry is checked; equal bounds such as 950-950 are logged with
            // their values, and the request is still sent unchanged.
            ManualSensorRequest co2 = manualDecisionSettingsRequest.Limits.FirstOrDefault(l => l.Sensor == SensorType.Co2);
            if (co2 is not null && co2.High == co2.Low)
            {
                _logger.LogEvent(
                    "Equal Limits for ManualDecisionSettingsRequest on Sense",
                    new Dictionary<string, string>
                    {
                        { "deviceVersion", _device.FirmwareVersion },
                        { "appVersion", VersionTracking.CurrentVersion },
                        { "Limits", $"{co2.Low}-{co2.High}" }
                    });
            }

            await senseService.SetManualDecisionSettingsAsync(manualDecisionSettingsRequest).ExecuteBlockingCall().ConfigureAwait(false);
            // Success carries no data; the device's reply to the write is not mapped into the
            // response.
            return new Response();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<ManualDecisionSettingsResponse>();
        }
    }
}
