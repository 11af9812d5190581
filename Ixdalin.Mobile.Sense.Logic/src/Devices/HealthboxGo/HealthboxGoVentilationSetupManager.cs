/*
 * Reads and writes HealthboxGo settings over the local connection: CO2 sensor presence, default
 * flow rate, H2O sensitivity and breeze settings. Each method looks up the device's local
 * connection info by id when it is called. If none is stored, it returns a response carrying
 * NoConnectionInfo. Otherwise it builds a fresh service for that connection from the HTTP client
 * factory. Exceptions are logged and turned into error responses, so callers receive a Response
 * rather than an exception. The base VentilationSetupManager receives the same id, repository and
 * logger, plus a factory for a ventilation service.
 */
using System.Net.Http;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using IHealthboxGoVentilationSetupManager = Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces.IHealthboxGoVentilationSetupManager;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo;

/// <remarks>
///     internal: Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IHealthboxGoVentilationSetupManager" />.
/// </remarks>
internal class HealthboxGoVentilationSetupManager : VentilationSetupManager, IHealthboxGoVentilationSetupManager
{
    /// <summary>
    /// Source of the HTTP clients used to build a HealthboxGo service on each call. No client or
    /// service is kept between calls.
    /// </summary>
    private readonly IHttpClientFactory _clientFactory;
    private readonly Guid _deviceId;
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly ILogger _logger;

    /// <summary>
    /// createVentilationService goes only to the base class. The methods here build their own
    /// service through CreateHealthboxGoServiceFor instead.
    /// </summary>
    internal HealthboxGoVentilationSetupManager(Guid deviceId,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IHttpClientFactory clientFactory,
        ILogger logger,
        Func<SecuredLocalConnectionInfo, IVentilationService> createVentilationService) : base(deviceId,
        localConnectionInfoRepository, logger, createVentilationService)
    {
        _deviceId = deviceId;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    public async Task<Response<bool>> GetCo2SensorConnectedAsync()
    {
        // The connection info is fetched on every call rather than in the constructor, so info
        // stored after this manager was created is still picked up.
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        // When the info is missing, the false returned does not mean the sensor is absent. Callers
        // must check the error code first.
        if (connection == null)
            return new Response<bool>(false, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            var resultTask = healthboxGoService.IsCo2SensorConnectedAsync().ExecuteBlockingCall();
            // ConfigureAwait(false) lets the rest of the method continue without returning to the
            // caller's synchronisation context.
            var result = await resultTask.ConfigureAwait(false);
            return result.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            // Any exception, including one thrown while creating the service, lands here, is
            // logged and becomes a failed Response<bool>.
            return e.AsErrorResponse<bool>();
        }
    }

    public async Task<Response<int>> GetDefaultFlowRateAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        // On missing connection info this returns 0 together with the error code, so a flow rate
        // of 0 means something only when no error is set.
        if (connection == null)
            return new Response<int>(0, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            var result = await healthboxGoService.GetDefaultFlowRateAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return result.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<int>();
        }
    }

    public async Task<Response> SetDefaultFlowRateAsync(int nominal)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        if (connection == null)
            return new Response(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            // The int is widened to double for the service, so 120 becomes 120.0, and it is passed
            // on as the nominal flow rate without a range check.
            await healthboxGoService.SetNominalFlowRateAsync(Convert.ToDouble(nominal)).ExecuteBlockingCall()
                .ConfigureAwait(false);
            // A plain Response signals success. Nothing from the service call is passed back.
            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }

    public async Task<Response<SensitivityEnum>> GetH2oSensitivityAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        if (connection == null)
            return new Response<SensitivityEnum>(default, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            // Unlike the flow-rate and CO2 calls, the H2O and breeze calls are awaited directly,
            // without ExecuteBlockingCall.
            var result = await healthboxGoService.GetSensorPresetH2OAsync().ConfigureAwait(false);
            // Only the Sensitivity value of the fetched H2O preset is returned. The rest of the
            // preset is dropped.
            return result.Sensitivity.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<SensitivityEnum>();
        }
    }

    public async Task<Response> SetH2oSensitivityAsync(SensitivityEnum value)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        if (connection == null)
            return new Response(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            await healthboxGoService.SetSensorPresetH2OAsync(value).ConfigureAwait(false);
            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }

    public async Task<Response<BreezeSettings>> GetBreezeSettingsAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        // On missing connection info the data is null, so callers must check the error before
        // using the settings.
        if (connection == null)
            return new Response<BreezeSettings>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            var breezeSettings = await healthboxGoService.GetBreezeSettingsAsync().ConfigureAwait(false);
            return breezeSettings.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<BreezeSettings>();
        }
    }

    public async Task<Response> SetBreezeSettingsAsync(BreezeSettings settings)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);

        if (connection == null)
            return new Response<BreezeSettings>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            var healthboxGoService = _clientFactory.CreateHealthboxGoServiceFor(connection);
            // The whole settings object is sent as given, in a single call.
            await healthboxGoService.SetBreezeSettingsAsync(settings).ConfigureAwait(false);
            return new Response();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<BreezeSettings>();
        }
    }
}
