using Ixdalin.Mobile.Sdk.Core.Models;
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
/// Authorisation Manager for ESP devices, used to authorise and trust the device
/// </summary>
internal class ESPAuthorisationManager : IAuthorisationManager
{
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IHttpClientFactory _clientFactory;
    private readonly Guid _deviceId;
    private readonly ILogger _logger;

    /// <summary>
    /// Creates a new authorisation manager for ESP devices
    /// </summary>
    /// <param name="deviceId">The device ID we want to authorize</param>
    /// <param name="localConnectionInfoRepository">The connection info repository</param>
    /// <param name="clientFactory">The factory that provides HttpClients to use in performing HTTP requests</param>
    /// <param name="logger">The logger used to report errors</param>
    internal ESPAuthorisationManager(Guid deviceId, 
                                     ILocalConnectionInfoRepository localConnectionInfoRepository,
                                     IHttpClientFactory clientFactory,
                                     ILogger logger)
    {
        _deviceId = deviceId;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Response> AuthorizeAsync(CancellationToken cancellationToken, bool isConnectedToDevice, string ipAddress)
    {
        // The address is resolved before the try block. Nothing in the helper throws, so it needs
        // no catch.
        ipAddress = ValidateIpAddress(isConnectedToDevice, ipAddress);
        
        try
        {
            // The API key is null because the device has not handed one out yet. Knocking is what
            // obtains it.
            var service = _clientFactory.CreateDiscoveryServiceFor(new SecuredLocalConnectionInfo(ipAddress, null));
            
            // Keeps knocking until the device authenticates, the token is cancelled or the 300
            // limit passed to the service is reached.
            var response = await service.KnockUntilSuccessOrTimeOutAsync(cancellationToken, 300).ConfigureAwait(false);
            if (response.Authenticated)
            {
                // The address and key are stored only after a successful knock. Every other
                // manager for this device looks up this entry, so a failed knock leaves them
                // returning NoConnectionInfo.
                _localConnectionInfoRepository.SetLocalConnectionInfoForId(_deviceId,
                                                                           new SecuredLocalConnectionInfo(ipAddress,
                                                                                                          response.ApiKey));
                return new Response();
            }

            return new Response(AppErrorConstants.AuthorisationFailed);
        }
        catch (TaskCanceledException cancelException)
        {
            return cancelException.AsErrorResponse(AppErrorConstants.TaskCanceled);
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }
    
    /// <inheritdoc />
    public async Task<Response> AuthorizeAsync(string manualCode, bool isConnectedToDevice, string ipAddress)
    {
        ipAddress = ValidateIpAddress(isConnectedToDevice, ipAddress);
        
        try
        {
            // The service is built with the manual code as its key, so validation checks that code,
            // and the code is stored only once validation returns true.
            var service = _clientFactory.CreateEspServiceFor(new SecuredLocalConnectionInfo(ipAddress, manualCode));
            
            var response = await service.ValidateAuthenticationKeyAsync().ExecuteBlockingCall().ConfigureAwait(false);
            if (response)
            {
                _localConnectionInfoRepository.SetLocalConnectionInfoForId(_deviceId,
                                                                           new SecuredLocalConnectionInfo(ipAddress,
                                                                                                          manualCode));
                return new Response();
            }

            return new Response(AppErrorConstants.AuthorisationFailed);
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            return e.AsErrorResponse();
        }
    }

    /// <summary>
    /// An empty address, or being joined to the device's own network, always falls back to the
    /// access-point address AuthConstants.APNetworkIP (192.168.4.1 by default). A supplied address
    /// is used only when the phone is not connected to the device.
    /// </summary>
    private string ValidateIpAddress(bool isConnectedToDevice, string ipAddress)
    {
        if (ipAddress.IsNullOrEmpty())
        {
            return AuthConstants.APNetworkIP;
        }
        
        return isConnectedToDevice ? AuthConstants.APNetworkIP : ipAddress;
    }
}
