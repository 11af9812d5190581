/*
 * Lists the Wi-Fi networks an ESP device can see and tells the device to join a home network,
 * using the connection info stored for _deviceId. Both methods return a NoConnectionInfo error
 * when nothing is stored, build a new ESP service for the call, and log any exception and return
 * it as an error response instead of throwing it.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Internal;

/// <summary>
/// WifiLinking Manager for ESP devices
/// </summary>
internal class ESPWifiLinkingManager : IWifiLinkingManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly ILogger _logger;
    private readonly Guid _deviceId;

    internal ESPWifiLinkingManager(Guid id, ILocalConnectionInfoRepository localConnectionInfoRepository, IHttpClientFactory clientFactory, ILogger logger)
    {
        _deviceId = id;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }
    
    /// <inheritdoc/>
    public async Task<Response<List<WifiModel>>> GetDeviceWifiListAsync(CancellationToken cancellationToken = default)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<List<WifiModel>>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);
            
            // The caller's cancellation token is passed on to the service. This method does not
            // handle cancellation separately, so whatever a cancelled scan throws is logged and
            // returned like any other failure.
            var response = await espService.GetDeviceWifiListAsync(cancellationToken).ExecuteBlockingCall().ConfigureAwait(false);
            return response.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<List<WifiModel>>();
        }
    }

    /// <inheritdoc/>
    public async Task<Response<WifiConfiguration>> LinkDeviceToHomeWifiAsync(string wifiSsid, WifiSecurityEnum security, string? username = null, string? password = null)
    {
        var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId(_deviceId);
        if (connection == null)
        {
            return new Response<WifiConfiguration>(default, AppErrorConstants.NoConnectionInfo);
        }
        
        try
        {
            var espService = _clientFactory.CreateEspServiceFor(connection);

            // This fixed wait is passed to the service for the link attempt, and callers cannot
            // change it.
            const int waitingTimeInSeconds = 60;
            // The service takes the password before the security type and the username after it,
            // which differs from this method's parameter order. Username and password stay null
            // when the caller omits them.
            var wifiConfiguration = await espService.LinkDeviceToHomeWifiAsync(default, wifiSsid, password, security, username, waitingTimeInSeconds).ExecuteBlockingCall().ConfigureAwait(false);
            return wifiConfiguration.AsResponse();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            return ex.AsErrorResponse<WifiConfiguration>();
        }
    }
}
