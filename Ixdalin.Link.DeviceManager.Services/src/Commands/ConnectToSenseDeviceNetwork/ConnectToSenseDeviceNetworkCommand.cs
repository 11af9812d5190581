/*
 * Joins the network named by the command's SSID through the network accessor. It uses the same
 * retry policy as the home Wi-Fi command: a call that throws is retried up to 3 times, after 2, 4
 * and 8 seconds.
 */
using MediatR;
using Polly;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToSenseDeviceNetwork
{
    public class ConnectToSenseDeviceNetworkCommand : IRequest<Result>
    {
        public string SSID { get; set; }

        public class ConnectToSenseDeviceNetworkHandler : IRequestHandler<ConnectToSenseDeviceNetworkCommand, Result>
        {
            private readonly INetworkAccessor _networkAccessor;
            public ConnectToSenseDeviceNetworkHandler(INetworkAccessor networkAccessor)
            {
                _networkAccessor = networkAccessor;
            }

            public async Task<Result> Handle(ConnectToSenseDeviceNetworkCommand request, CancellationToken cancellationToken)
            {
                // A failed Result is not retried; only exceptions are. The exception from the
                // fourth attempt is rethrown.
                return await Policy.Handle<Exception>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))).ExecuteAsync(async () =>
                {
                    return await _networkAccessor.ConnectToSenseDevice(request.SSID, cancellationToken);
                });
            }
        }
    }
}
