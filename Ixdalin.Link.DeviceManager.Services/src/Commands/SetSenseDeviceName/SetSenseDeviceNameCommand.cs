/*
 * Sets the sense device's name through a MediatR request whose nested handler forwards
 * SenseDeviceName to the local device accessor and returns its Result<string>.
 */
using MediatR;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;


namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.SetSenseDeviceName;

public class SetSenseDeviceNameCommand : IRequest<Result<string>>
{
	public string SenseDeviceName { get; set; }

	public SetSenseDeviceNameCommand()
	{
	}

	public class SetSenseDeviceNameHandler : IRequestHandler<SetSenseDeviceNameCommand, Result<string>>
	{
		private readonly ILocalDeviceAccessor _localDeviceAccessor;

		public SetSenseDeviceNameHandler(ILocalDeviceAccessor localDeviceAccessor)
		{
			_localDeviceAccessor = localDeviceAccessor;
		}

		public async Task<Result<string>> Handle(SetSenseDeviceNameCommand request, CancellationToken cancellationToken)
		{
			// The accessor's result, failure included, is returned unchanged, and the name is
			// passed on without trimming or null checks.
			return await _localDeviceAccessor.SetSenseDeviceName(request.SenseDeviceName);
		}
	}
}
