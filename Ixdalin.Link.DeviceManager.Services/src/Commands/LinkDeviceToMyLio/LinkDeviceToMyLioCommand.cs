/*
 * Sends the command's seven device fields to the MyLio accessor as a LinkUserToDeviceDto and
 * returns the Guid result it yields. A call that throws is retried up to 3 times, after waits of
 * 2, 4 and 8 seconds.
 */
using MediatR;
using Polly;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Models;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.LinkDeviceToMyLio
{
    public class LinkDeviceToMyLioCommand : IRequest<Result<Guid>>
    {
        public string DeviceName { get; set; }
        public string IpAddress { get; set; }
        public string MacAddress { get; set; }
        public string ProductFamily { get; set; }
        public string WarrantyNumber { get; set; }
        public string SerialNumber { get; set; }
        public string DeviceApiKey { get; set; }

        public class LinkDeviceToMyLioHandler : IRequestHandler<LinkDeviceToMyLioCommand, Result<Guid>>
        {
            private readonly IMyLioAccessor _myLioAccessor;
            public LinkDeviceToMyLioHandler(IMyLioAccessor myLioAccessor)
            {
                _myLioAccessor = myLioAccessor;
            }

            public async Task<Result<Guid>> Handle(LinkDeviceToMyLioCommand request, CancellationToken cancellationToken)
            {
                return await Policy.Handle<Exception>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))).ExecuteAsync(async () =>
                {
                    // The DTO is built inside the retried delegate, so each attempt sends a fresh
                    // object with the same values. A failed Result is returned without retry; only
                    // exceptions are retried, and the last one is rethrown after the fourth
                    // attempt.
                    return await _myLioAccessor.LinkDeviceToMyLio(new LinkUserToDeviceDto
                    {
                        DeviceApiKey = request.DeviceApiKey,
                        IpAddress = request.IpAddress,
                        MacAddress = request.MacAddress,
                        ProductFamily = request.ProductFamily,
                        WarrantyNumber = request.WarrantyNumber,
                        SerialNumber = request.SerialNumber,
                        DeviceName = request.DeviceName
                    });
                });
            }
        }

    }
}
