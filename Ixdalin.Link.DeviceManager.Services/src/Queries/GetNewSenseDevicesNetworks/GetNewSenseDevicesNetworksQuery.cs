/*
 * Lists the names of sense networks that no known device claims yet. It fetches the sense networks
 * and the account's associated devices at the same time, then asks for the devices on the network,
 * passing an empty list. If fetching the networks fails, the query fails. If either device lookup
 * fails, that failure is ignored and only shrinks the set of known devices. Devices from both
 * sources are mapped to DeviceOverviewEntry, and a network is left out when any of them shares its
 * warranty number.
 */
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Link.Utilities.Extensions.Result;
using Microsoft.Extensions.Logging;
using AutoMapper;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Entities;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetNewSenseDevicesNetworks
{
    public class GetNewSenseDevicesNetworksQuery : IRequest<Result<List<string>>>
    {
    }

    public class GetNewSenseDevicesNetworksHandler : IRequestHandler<GetNewSenseDevicesNetworksQuery, Result<List<string>>>
    {
        private readonly INetworkAccessor _networkAccessor;
        private readonly IMyLioAccessor _mylioAccessor;
        private readonly IMapper _mapper;
        private readonly ILogger<GetNewSenseDevicesNetworksHandler> _logger;

        public GetNewSenseDevicesNetworksHandler(INetworkAccessor networkAccessor, IMyLioAccessor mylioAccessor, IMapper mapper, ILogger<GetNewSenseDevicesNetworksHandler> logger)
        {
            _networkAccessor = networkAccessor;
            _mylioAccessor = mylioAccessor;
            _mapper = mapper;
            _logger = logger;
        }

        public async Task<Result<List<string>>> Handle(GetNewSenseDevicesNetworksQuery request, CancellationToken cancellationToken)
        {
            try
            {
                var resultList = new List<string>();
                var existingDevices = new List<DeviceOverviewEntry>();

                var senseNetworksTask = _networkAccessor.GetSenseNetworks();
                var accountAssociatedDevicesTask = _mylioAccessor.GetUserAssociatedDevices();

                // Both calls run at the same time; the two awaits below only unwrap results that
                // are already complete.
                await Task.WhenAll([senseNetworksTask, accountAssociatedDevicesTask]);

                var senseNetworks = await senseNetworksTask;
                var accountAssociatedDevices = await accountAssociatedDevicesTask;

                var result = await _networkAccessor.GetSenseDevicesOnNetwork(new List<string>());

                if (senseNetworks.IsFailure)
                {
                    return Result.Fail<List<string>>(senseNetworks.Error);
                }
                else
                {
                    // With no networks the loop is skipped and an empty list is returned as a
                    // success.
                    if (senseNetworks.Value.Any())
                    {
                        if (accountAssociatedDevices.IsSuccess)
                        {
                            existingDevices.AddRange(accountAssociatedDevices.Value.Select(x => _mapper.Map<DeviceOverviewEntry>(x)).ToList());
                        }

                        if (result.IsSuccess)
                        {
                            // ToList runs before AddRange, so the serial-number filter only sees
                            // the account devices, not the network devices added in this call.
                            // Duplicates inside the network list itself stay. Example: the account
                            // holds serial A and the network reports A and B, so only B is added.
                            existingDevices.AddRange(result.Value.Where(x => !existingDevices.Any(y => y.SerialNumber == x.SerialNumber)).Select(x => _mapper.Map<DeviceOverviewEntry>(x)).ToList());
                        }

                        foreach (var network in senseNetworks.Value)
                        {
                            // Example: network N1 has warranty W1 and N2 has W2, and the known
                            // devices hold W1, so the result is [N2].
                            if (existingDevices.Any(x => x.WarrantyNumber == network.WarrantyNumber))
                            {
                                continue;
                            }

                            resultList.Add(network.NetworkName);
                        }
                    }
                }

                return Result.Ok(resultList);
            }
            catch (Exception ex)
            {
                // Any exception, whether from either accessor or from the mapper, is logged and
                // returned as a failure carrying its message.
                _logger.LogError(ex, ex.Message);
                return Result.Fail<List<string>>(ex.Message);
            }
        }
    }
}
