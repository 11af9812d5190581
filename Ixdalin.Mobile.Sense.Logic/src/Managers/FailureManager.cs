/*
 * Fetches component failures for a device from the device-error API by product family and serial
 * number. Without internet it returns a no-connection response without calling the API; an
 * exception from the call is logged and returned as an error response.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Managers
{
    internal class FailureManager : IFailureManager
    {
        private readonly IDeviceErrorApi _deviceErrorApi;
        private readonly ILogger _logger;

        public FailureManager(IDeviceErrorApi deviceErrorApi, ILogger logger)
        {
            _deviceErrorApi = deviceErrorApi;
            _logger = logger;
        }

        public async Task<Response<List<ComponentFailure>>> GetComponentFailuresAsync(Device device)
        {
            if (ConnectivityCheck.HasInternetAccess())
            {
                try
                {
                    // The device's members are read inside the try, so a null device also comes
                    // back as an error response instead of an exception.
                    var failures = await _deviceErrorApi.GetComponentFailuresAsync(device.ProductFamily, device.SerialNumber);
                    return failures.AsResponse();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex);
                    return ex.AsErrorResponse<List<ComponentFailure>>();
                }
            }
            else
            {
                return ResponseFactory.ForNoConnection<List<ComponentFailure>>();
            }
        }
    }
}
