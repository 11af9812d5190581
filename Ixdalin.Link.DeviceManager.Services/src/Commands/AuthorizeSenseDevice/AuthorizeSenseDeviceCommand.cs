/*
 * Asks the local device accessor to authorize the sense device and passes back its string result
 * unchanged. The handler forwards the cancellation token and adds no retry or other handling.
 */
using MediatR;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.AuthorizeSenseDevice
{
    /// <summary>
    /// Carries no fields, so every request is identical.
    /// </summary>
    public class AuthorizeSenseDeviceCommand : IRequest<Result<string>>
    {
        public class AuthorizeSenseDeviceHandler : IRequestHandler<AuthorizeSenseDeviceCommand, Result<string>>
        {
            private readonly ILocalDeviceAccessor _localDeviceAccessor;
            public AuthorizeSenseDeviceHandler(ILocalDeviceAccessor localDeviceAccessor)
            {
                _localDeviceAccessor = localDeviceAccessor;
            }

            public async Task<Result<string>> Handle(AuthorizeSenseDeviceCommand request, CancellationToken cancellationToken)
            {
                return await _localDeviceAccessor.AuthorizeSenseDevice(cancellationToken);
            }
        }
    }
}
