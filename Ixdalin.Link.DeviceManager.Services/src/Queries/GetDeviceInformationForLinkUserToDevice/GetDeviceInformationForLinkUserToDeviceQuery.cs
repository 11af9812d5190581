/*
 * Reads device information from the local device accessor and copies it into a
 * DeviceInformationForLinkUserToDeviceEntry, answering a MediatR query that takes no parameters.
 * Any exception during the read or the copy is logged and returned as a failed Result carrying the
 * exception message.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Extensions.Result;


namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDeviceInformationForLinkUserToDevice;

public class GetDeviceInformationForLinkUserToDeviceQuery : IRequest<Result<DeviceInformationForLinkUserToDeviceEntry>>
{
	public GetDeviceInformationForLinkUserToDeviceQuery()
	{
	}
}

public class GetDeviceInformationForLinkUserToDeviceHandler : IRequestHandler<GetDeviceInformationForLinkUserToDeviceQuery, Result<DeviceInformationForLinkUserToDeviceEntry>>
{
	private readonly ILocalDeviceAccessor _localDeviceAccessor;
	private readonly ILogger<GetDeviceInformationForLinkUserToDeviceHandler> _logger;

	public GetDeviceInformationForLinkUserToDeviceHandler(ILocalDeviceAccessor localDeviceAccessor, ILogger<GetDeviceInformationForLinkUserToDeviceHandler> logger)
	{
		_localDeviceAccessor = localDeviceAccessor;
		_logger = logger;
	}

	public async Task<Result<DeviceInformationForLinkUserToDeviceEntry>> Handle(GetDeviceInformationForLinkUserToDeviceQuery request, CancellationToken cancellationToken)
	{
		try
		{
			// Fields are read straight from Value. An exception thrown while reading them, such as
			// from a null Value, ends in the catch below.
			var result = await _localDeviceAccessor.GetDeviceInformationForLinkUserToDevice();

			// DeviceId, Description and Network are not set and keep their defaults, Guid.Empty
			// and null. ConfigurationStr follows from the copied Configuration.
			return Result.Ok(new DeviceInformationForLinkUserToDeviceEntry
			{
				DeviceApiKey = result.Value.DeviceApiKey,
				IpAddress = result.Value.IpAddress,
				MacAddress = result.Value.MacAddress,
				ProductFamily = result.Value.ProductFamily,
				WarrantyNumber = result.Value.WarrantyNumber,
				SerialNumber = result.Value.SerialNumber,
				Configuration = result.Value.Configuration
			});
		}
		catch (Exception ex)
		{
			_logger.LogError(ex, ex.Message);
			return Result.Fail<DeviceInformationForLinkUserToDeviceEntry>(ex.Message);
		}
	}
}
