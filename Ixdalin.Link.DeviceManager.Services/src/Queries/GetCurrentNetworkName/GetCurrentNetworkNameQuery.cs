/*
 * Returns the current network information, as a Result<NetworkInfo> read from the network
 * accessor, through a MediatR query that takes no parameters.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetCurrentNetworkName;

public class GetCurrentNetworkNameQuery : IRequest<Result<NetworkInfo>>
{
	public GetCurrentNetworkNameQuery()
	{
	}
}

public class GetCurrentNetworkNameHandler : IRequestHandler<GetCurrentNetworkNameQuery, Result<NetworkInfo>>
{
	private readonly INetworkAccessor _networkAccessor;
	private readonly ILogger<GetCurrentNetworkNameHandler> _logger;

	public GetCurrentNetworkNameHandler(INetworkAccessor networkAccessor, ILogger<GetCurrentNetworkNameHandler> logger)
	{
		_networkAccessor = networkAccessor;
		_logger = logger;
	}

	public async Task<Result<NetworkInfo>> Handle(GetCurrentNetworkNameQuery request, CancellationToken cancellationToken)
	{
		// GetCurrentNetworkName is called synchronously, and Task.FromResult only wraps its Result
		// so the handler fits MediatR's async signature; the call completes before the handler
		// returns.
		return await Task.FromResult(_networkAccessor.GetCurrentNetworkName());
	}
}
