/*
 * Rebuilds the stored home Wi-Fi network from cache entries. The entry under "HomeWiFi" holds the
 * active SSID, and further entries keyed by that SSID hold the password, user name and security
 * type.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredHomeWifiNetwork
{
    public class GetStoredHomeWifiNetworkQuery : IRequest<Result<StoredHomeWifiNetworkEntry>>
    {
        public string SSID { get; set; }

        public class GetStoredHomeWifiNetworkHandler : IRequestHandler<GetStoredHomeWifiNetworkQuery, Result<StoredHomeWifiNetworkEntry>>
        {
            private readonly ICacheAccessor _cacheAccessor;
            public GetStoredHomeWifiNetworkHandler(ICacheAccessor cacheAccessor)
            {
                _cacheAccessor = cacheAccessor;
            }

            public async Task<Result<StoredHomeWifiNetworkEntry>> Handle(GetStoredHomeWifiNetworkQuery request, CancellationToken cancellationToken)
            {
                // Without an active SSID entry there is nothing else to look up, so the cache
                // failure is returned as it is.
                var activeSSIDResult = await _cacheAccessor.GetEntry($"HomeWiFi");

                if(activeSSIDResult.IsFailure)
                {
                    return Result.Fail<StoredHomeWifiNetworkEntry>(activeSSIDResult.Error);
                }

                // The keys come from the SSID. For SSID Office they are Office for the password,
                // Office_UserName for the user name and Office_WifiSecurity for the security type.
                var passwordResult = await _cacheAccessor.GetEntry($"{activeSSIDResult.Value.Value}");
                var userNameResult = await _cacheAccessor.GetEntry($"{activeSSIDResult.Value.Value}_UserName");
                var wifiSecurityResult = await _cacheAccessor.GetEntry($"{activeSSIDResult.Value.Value}_WifiSecurity");

                // Missing entries become empty strings or WifiSecurityEnum.Unknown. Enum.Parse
                // compares without regard to case, but a stored security value that is not an enum
                // name makes it throw, and nothing in this handler catches that.
                return Result.Ok<StoredHomeWifiNetworkEntry>(new StoredHomeWifiNetworkEntry()
                {
                    SSID = activeSSIDResult?.Value.Value,
                    UserName = userNameResult.IsSuccess ? userNameResult.Value.Value : "",
                    Password = passwordResult.IsSuccess ? passwordResult.Value.Value : "",
                    WifiSecurity = wifiSecurityResult.IsSuccess ? (WifiSecurityEnum)Enum.Parse(typeof(WifiSecurityEnum), wifiSecurityResult.Value.Value, true) : WifiSecurityEnum.Unknown
                });
            }
        }
    }
}
