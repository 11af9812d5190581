/*
 * Fetches the Wi-Fi networks a sense device sees through the local device accessor, retrying when
 * the call throws. They are returned as DeviceWiFiNetworkEntry items ordered by name through
 * OrderByNatural. A failed Result from the accessor is passed through unchanged. An exception that
 * still occurs after the retries is logged and turned into a failed Result.
 */
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using Polly;
using System.Net.Sockets;
using Ixdalin.Mobile.Sdk.VentilationControl.Exceptions;
using System.Text.Json;
using Ixdalin.Link.Utilities.Extensions.Linq;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetSenseDeviceWiFiNetworks
{
    public class GetSenseDeviceWiFiNetworksQuery : IRequest<Result<List<DeviceWiFiNetworkEntry>>>
    {
    }

    public class GetSenseDeviceWiFiNetworksHandler : IRequestHandler<GetSenseDeviceWiFiNetworksQuery, Result<List<DeviceWiFiNetworkEntry>>>
    {
        private readonly ILocalDeviceAccessor _localDeviceAccessor;
        private readonly ILogger<GetSenseDeviceWiFiNetworksHandler> _logger;

        public GetSenseDeviceWiFiNetworksHandler(ILocalDeviceAccessor localDeviceAccessor, ILogger<GetSenseDeviceWiFiNetworksHandler> logger)
        {
            _localDeviceAccessor = localDeviceAccessor;
            _logger = logger;
        }

        public async Task<Result<List<DeviceWiFiNetworkEntry>>> Handle(GetSenseDeviceWiFiNetworksQuery request, CancellationToken cancellationToken)
        {
            try
            {
                // Every exception type triggers a retry. There are up to 3 retries after the first
                // try, waiting 2^attempt seconds: 2, 4, then 8 seconds. That makes 14 seconds of
                // waiting before the fourth failure is thrown to the catch below. A failed Result
                // does not throw, so it is not retried.
                var result = await Policy.Handle<Exception>()
                                         .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                                         .ExecuteAsync(async () =>
                                         {
                                             return await _localDeviceAccessor.GetSenseDeviceWiFiNetworks(cancellationToken);
                                         });

                if (result.IsFailure)
                {
                    return Result.Fail<List<DeviceWiFiNetworkEntry>>(result.Error);
                }

                // Only Name and WifiSecurity are copied; Row keeps its default value.
                return Result.Ok<List<DeviceWiFiNetworkEntry>>(result.Value.Select(x => new DeviceWiFiNetworkEntry
                {
                    Name = x.Name,
                    WifiSecurity = x.WifiSecurity,
                })
                                                               .OrderByNatural(x => x.Name)
                                                               .ToList());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Result.Fail<List<DeviceWiFiNetworkEntry>>(ex.Message);
            }
        }
    }
}
