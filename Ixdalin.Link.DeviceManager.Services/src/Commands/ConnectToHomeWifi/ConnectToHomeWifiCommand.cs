/*
 * Asks the network accessor to join a Wi-Fi network using the command's SSID, user name, password
 * and security type. Calls that throw are retried. The nested handler passes the four fields
 * through unchanged and returns the accessor's result.
 */
using MediatR;
using Polly;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToHomeWifi
{
    public class ConnectToHomeWifiCommand : IRequest<Result>
    {
        public string SSID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public WifiSecurityEnum WifiSecurity { get; set; }

        public class ConnectToHomeWifiHandler : IRequestHandler<ConnectToHomeWifiCommand, Result>
        {
            private readonly INetworkAccessor _networkAccessor;
            public ConnectToHomeWifiHandler(INetworkAccessor networkAccessor)
            {
                _networkAccessor = networkAccessor;
            }

            public async Task<Result> Handle(ConnectToHomeWifiCommand request, CancellationToken cancellationToken)
            {
                // Retries any thrown exception 3 times with waits of 2, 4 and 8 seconds.
                return await Policy.Handle<Exception>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))).ExecuteAsync(async () =>
                {
                    // Only thrown exceptions cause a retry. A failed Result that comes back is
                    // returned at once, and if all four attempts throw, the last exception leaves
                    // Handle.
                    return await _networkAccessor.ConnectToWiFiNetwork(request.SSID, request.UserName, request.Password, request.WifiSecurity, cancellationToken);
                });
            }
        }
    }
}
