/*
 * Runs the network accessor's prerequisite check and, if it fails, retries it up to two more times
 * with a five-second pause before each retry, returning whichever result came last. In the worst
 * case this makes three calls and waits about ten seconds in total.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.CheckForNetworkPrerequisites;

public class CheckForNetworkPrerequisitesQuery : IRequest<Result>
{
    public CheckForNetworkPrerequisitesQuery()
    {
    }
}

public class CheckForNetworkPrerequisitesHandler : IRequestHandler<CheckForNetworkPrerequisitesQuery, Result>
{
    private readonly INetworkAccessor _networkAccessor;
    private readonly ILogger<CheckForNetworkPrerequisitesHandler> _logger;

    public CheckForNetworkPrerequisitesHandler(INetworkAccessor networkAccessor, ILogger<CheckForNetworkPrerequisitesHandler> logger)
    {
        _networkAccessor = networkAccessor;
        _logger = logger;
    }

    public async Task<Result> Handle(CheckForNetworkPrerequisitesQuery request, CancellationToken cancellationToken)
    {
        Result checkResult = await _networkAccessor.CheckForNetworkPrerequisites();
        if (checkResult.IsFailure)
        {
            await Task.Delay(5000);
            checkResult = await _networkAccessor.CheckForNetworkPrerequisites();
        }
        // This tests the outcome of the first retry, so a success there skips the final attempt,
        // and a third failure becomes the handler's result.
        if (checkResult.IsFailure)
        {
            await Task.Delay(5000);
            checkResult = await _networkAccessor.CheckForNetworkPrerequisites();
        }
        return checkResult;
    }
}
