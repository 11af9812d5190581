/*
 * Reads the error list of one ESP device, counts its entries, and triggers a device reset, all
 * over the local connection stored for _deviceId. Each method returns a NoConnectionInfo error
 * when no connection info is stored. Otherwise it creates a new ESP service for that call and
 * turns any exception into a logged error response.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal;

public class ErrorManager : IErrorManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly Guid _deviceId;
    private readonly ILogger _logger;

    public ErrorManager(Guid deviceId, ILocalConnectionInfoRepository localConnectionInfoRepository, IHttpClientFactory clientFactory, ILogger logger)
    {
        _deviceId = deviceId;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    /// <summary>
    /// There is no dedicated count request, so this downloads the full error list and counts it. It
    /// therefore costs as much as GetErrorListAsync, and an empty list gives 0.
    /// </summary>
    public async Task<Response<int>> GetAlertCountAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<int>(default, AppErrorConstants.NoConnectionInfo);
        }

        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);

            var response = await espService.GetErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
            
            // A null list would make LINQ Count() throw ArgumentNullException, which the catch
            // below turns into an error response.
            return response.Count().AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<int>();
        }
    }

    public async Task<Response<List<Error>>> GetErrorListAsync()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<List<Error>>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);

            var response = await espService.GetErrorListAsync().ExecuteBlockingCall().ConfigureAwait(false);
            
            return response.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<List<Error>>();
        }
    }

    /// <summary>
    /// Sends the service's device-reset request and returns the resulting GlobalResult wrapped in a
    /// response. Failures are logged and returned as an error response, like every other method
    /// here.
    /// </summary>
    public async Task<Response<GlobalResult>> RestartDevice()
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<GlobalResult>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);

            var response = await espService.DeviceResetAsync().ExecuteBlockingCall().ConfigureAwait(false);
            
            return response.AsResponse();
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse<GlobalResult>();
        }
    }
}
