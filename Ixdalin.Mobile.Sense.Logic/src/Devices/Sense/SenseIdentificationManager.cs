/*
 * Starts and stops the identification mode of a Sense device by calling its discovery service.
 * Unlike the other Sense managers, it needs no stored connection info. It picks an address from
 * the device record and the caller's flag, then wraps that address, with a null second argument,
 * in a SecuredLocalConnectionInfo for a new service client per call. Failures are logged and
 * returned as error responses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Ixdalin.Mobile.Core.Logic.Managers;

using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense
{
    internal class SenseIdentificationManager : IIdentificationManager
    {
        private readonly IHttpClientFactory _clientFactory;
        private readonly ILogger _logger;
        private readonly Sdk.Core.Models.Device _device;

        public SenseIdentificationManager(Sdk.Core.Models.Device device, IHttpClientFactory clientFactory, ILogger logger)
        {
            _device = device;
            _clientFactory = clientFactory;
            _logger = logger;
        }

        public async Task<Response> StartIdentifyingAsync(bool isPhoneConnectedToDevice)
        {
            // The address is resolved outside the try block; the code in GetIpAddress only reads
            // the device record.
            var ipAddress = GetIpAddress(isPhoneConnectedToDevice);

            try
            {
                // The second SecuredLocalConnectionInfo argument is null, so the service is built
                // from the address alone.
                var service = _clientFactory.CreateDiscoveryServiceFor(new SecuredLocalConnectionInfo(ipAddress, null));

                await service
                    .StartIdentificationAsync()
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                // The reply is not inspected; completing without an exception counts as success.
                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        public async Task<Response> StopIdentifyingAsync(bool isPhoneConnectedToDevice)
        {
            // Same flow as StartIdentifyingAsync; only the discovery call differs.
            var ipAddress = GetIpAddress(isPhoneConnectedToDevice);

            try
            {
                var service = _clientFactory.CreateDiscoveryServiceFor(new SecuredLocalConnectionInfo(ipAddress, null));

                await service
                    .StopIdentificationAsync()
                    .ExecuteBlockingCall()
                    .ConfigureAwait(false);

                return new Response();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                return exception.AsErrorResponse();
            }
        }

        /// <summary>
        /// Uses the access-point address (AuthConstants.APNetworkIP) when the phone is connected
        /// directly to the device, and also when no device address is known.
        /// </summary>
        private string GetIpAddress(bool isPhoneConnectedToDevice)
        {
            // A null or empty device address short-circuits to the access-point address before the
            // flag is checked.
            if(_device.IpAddress.IsNullOrEmpty())
            {
                return AuthConstants.APNetworkIP;
            }

            // Example: with the device IP known and the flag false, the device's own IP is used;
            // with the flag true, the access-point address is used even though the IP is known.
            return isPhoneConnectedToDevice ? AuthConstants.APNetworkIP : _device.IpAddress;
        }
    }
}
