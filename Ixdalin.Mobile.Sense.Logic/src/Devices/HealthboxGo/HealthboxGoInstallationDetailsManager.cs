/*
 * Reads HealthboxGo installation details directly from the device over its stored local
 * connection. If no connection is stored, it returns the NoConnectionInfo error without making any
 * network call. Otherwise it builds a HealthboxGo service, waits for the call and wraps the result
 * in a Response. Any exception is logged and turned into an error response, so callers never see
 * it thrown.
 */
using System.Net.Http;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo;

/// <summary>
/// HealthboxGo installation details on top of the shared manager, read over the local connection.
/// </summary>
internal class HealthboxGoInstallationDetailsManager : InstallationDetailsManager, IHealthboxGoInstallationDetailsManager
{
    /// <summary>
    /// The base class also gets the logger; this copy is for the catch block below.
    /// </summary>
    private readonly ILogger _logger;

    internal HealthboxGoInstallationDetailsManager(Guid deviceId,
        IDeviceService deviceService,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IUnitsManager unitsManager,
        IConstellationManager constellationManager,
        IConnectivityManager connectivityManager,
        IHttpClientFactory clientFactory,
        ILogger logger)
        : base(deviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger)
    {
        _logger = logger;
    }

    public async Task<Response<HealthboxGoInstallationDetails>> GetInstallationDetailsAsync()
    {
        // The connection is looked up on every call, so a connection stored after this manager was
        // built is still found.
        var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);
        if (connection == null)
            return new Response<HealthboxGoInstallationDetails>(null, AppErrorConstants.NoConnectionInfo);

        try
        {
            // A new service is built for each call from the current connection.
            var healthboxGoService = ClientFactory.CreateHealthboxGoServiceFor(connection);
            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's context.
            var response = await healthboxGoService.GetHealthboxGoInstallationDetailsAsync().ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception e)
        {
            // The error is logged before it is converted, because the returned response carries no
            // stack trace.
            _logger.LogError(e);
            return e.AsErrorResponse<HealthboxGoInstallationDetails>();
        }
    }
}
