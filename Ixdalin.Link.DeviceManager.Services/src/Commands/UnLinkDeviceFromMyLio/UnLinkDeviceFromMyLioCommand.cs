/*
 * Unlinks a device, identified by its serial number, from the account through a MediatR request
 * whose nested handler calls IMyLioAccessor.UnLinkDeviceFromMyLio.
 */
using MediatR;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.UnLinkDeviceFromMyLio;

public class UnLinkDeviceFromMyLioCommand : IRequest<Result>
{
    public string SerialNumber { get; set; }

    public UnLinkDeviceFromMyLioCommand()
    {
    }

    public class UnLinkDeviceFromMyLioHandler : IRequestHandler<UnLinkDeviceFromMyLioCommand, Result>
    {
        private readonly IMyLioAccessor _myLioAccessor;

        public UnLinkDeviceFromMyLioHandler(IMyLioAccessor myLioAccessor)
        {
            _myLioAccessor = myLioAccessor;
        }

        public async Task<Result> Handle(UnLinkDeviceFromMyLioCommand request, CancellationToken cancellationToken)
        {
            // The accessor's Result is returned as is, failure included, and the serial number is
            // passed on without any check here.
            return await _myLioAccessor.UnLinkDeviceFromMyLio(request.SerialNumber);
        }
    }
}
