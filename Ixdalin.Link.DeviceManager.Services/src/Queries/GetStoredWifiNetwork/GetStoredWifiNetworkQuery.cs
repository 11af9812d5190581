/*
 * Looks up the password stored under a given SSID in the cache and returns it paired with that
 * SSID.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredWifiNetwork
{
    public class GetStoredWifiNetworkQuery : IRequest<Result<(string SSID, string Password)>>
    {
        public string SSID { get; set; }

        public class GetStoredWifiNetworkHandler : IRequestHandler<GetStoredWifiNetworkQuery, Result<(string SSID, string Password)>>
        {
            private readonly ICacheAccessor _cacheAccessor;
            public GetStoredWifiNetworkHandler(ICacheAccessor cacheAccessor)
            {
                _cacheAccessor = cacheAccessor;
            }

            public async Task<Result<(string SSID, string Password)>> Handle(GetStoredWifiNetworkQuery request, CancellationToken cancellationToken)
            {
                // The SSID itself is the cache key, the same key under which the home network
                // query reads its password.
                var result = await _cacheAccessor.GetEntry(request.SSID);

                // Always succeeds: a missing or failed entry gives an empty password instead of a
                // failure.
                return Result.Ok<(string SSID, string Password)>((request.SSID, result.IsSuccess ? result.Value.Value : ""));
            }
        }
    }
}
