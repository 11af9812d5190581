/*
 * Sends home Wi-Fi credentials to the local device, then updates cached entries according to the
 * two remember flags. It returns the device's result unchanged. The network entries follow
 * RememberNetwork whether or not linking succeeded, while the password entries are written only
 * after success.
 */
using MediatR;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using Ixdalin.Link.DataAccessor.Contracts.Models;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.LinkDeviceToHomeWifi
{
    public class LinkDeviceToHomeWifiCommand : IRequest<Result>
    {
        public string SSID { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
        public WifiSecurityEnum WifiSecurity { get; set; }
        public bool RememberPassword { get; set; }
        public bool RememberNetwork { get; set; }

        public class LinkDeviceToHomeWifiHandler : IRequestHandler<LinkDeviceToHomeWifiCommand, Result>
        {
            private readonly ILocalDeviceAccessor _localDeviceAccessor;
            private readonly ICacheAccessor _cacheAccessor;
            public LinkDeviceToHomeWifiHandler(ILocalDeviceAccessor localDeviceAccessor, ICacheAccessor cacheAccessor)
            {
                _localDeviceAccessor = localDeviceAccessor;
                _cacheAccessor = cacheAccessor;
            }

            public async Task<Result> Handle(LinkDeviceToHomeWifiCommand request, CancellationToken cancellationToken)
            {
                // The cache steps below run whatever this returns, and they do not change it.
                var result = await _localDeviceAccessor.LinkDeviceToHomeWifi(request.SSID, request.Password, request.UserName, request.WifiSecurity, cancellationToken);

                // Written even when linking failed. Turning the flag off removes only "HomeWiFi";
                // the "{SSID}_WifiSecurity" entry stays in place.
                if (request.RememberNetwork)
                {
                    await _cacheAccessor.SaveEntry(new DataDto { Key = "HomeWiFi", Value = request.SSID });
                    await _cacheAccessor.SaveEntry(new DataDto { Key = $"{request.SSID}_WifiSecurity", Value = request.WifiSecurity.ToString() });
                }
                else
                {
                    await _cacheAccessor.DeleteEntry("HomeWiFi");
                }

                // The password is stored with the bare SSID as its key. If RememberPassword is set
                // but the link failed, nothing is written or deleted, so an older saved password
                // for that SSID stays.
                if (result.IsSuccess && request.RememberPassword)
                {
                    await _cacheAccessor.SaveEntry(new DataDto { Key = request.SSID, Value = request.Password });
                    await _cacheAccessor.SaveEntry(new DataDto { Key = $"{request.SSID}_UserName", Value = request.UserName });
                }
                else if (!request.RememberPassword)
                {
                    // Deletes only the password entry; any saved "{SSID}_UserName" entry remains.
                    await _cacheAccessor.DeleteEntry(request.SSID);
                }

                return result;
            }
        }
    }
}
