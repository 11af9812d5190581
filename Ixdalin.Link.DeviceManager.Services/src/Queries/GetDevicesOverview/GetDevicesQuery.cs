/*
 * Builds the devices overview by merging three sources keyed on serial number: devices associated
 * with the account, the account-side list of sense devices on the current network, and devices
 * found by scanning the network. The account list is read first because its result feeds both
 * other lookups, which are then started together and awaited with Task.WhenAll. Entries are added
 * or updated in that order, so for a shared serial the network scan's IP address and configuration
 * win. The list is sorted by Description, and any exception becomes a logged failed Result.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Ixdalin.Link.NetworkAccessor.Contracts.Abstractions;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Link.Utilities.Extensions.Result;
using AutoMapper;
using Ixdalin.Link.Utilities.Extensions.Linq;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;

public class GetDevicesQuery : IRequest<Result<List<DeviceOverviewEntry>>>
{
	public GetDevicesQuery()
	{
	}
}

public class GetDevicesQueryHandler : IRequestHandler<GetDevicesQuery, Result<List<DeviceOverviewEntry>>>
{
	private readonly INetworkAccessor _networkAccessor;
	private readonly IMyLioAccessor _mylioAccessor;
	/// <summary>
	/// Maps both account DeviceDetails and DeviceDto objects into DeviceOverviewEntry.
	/// </summary>
	private readonly IMapper _mapper;
	private readonly ILogger<GetDevicesQueryHandler> _logger;

	public GetDevicesQueryHandler(INetworkAccessor networkAccessor, IMyLioAccessor mylioAccessor, IMapper mapper, ILogger<GetDevicesQueryHandler> logger)
	{
		_networkAccessor = networkAccessor;
		_mylioAccessor = mylioAccessor;
		_mapper = mapper;
		_logger = logger;
	}

	public async Task<Result<List<DeviceOverviewEntry>>> Handle(GetDevicesQuery request, CancellationToken cancellationToken)
	{
		try
		{
			List<DeviceOverviewEntry> resultList = new();
			// Read once and reused for every entry's Network. If its Value is null, reading Name
			// below throws and the catch fails the whole query.
			Result<NetworkInfo> currentNetworkName = _networkAccessor.GetCurrentNetworkName();
			Result<List<Mobile.Sdk.Core.Models.DeviceDetails>> accountAssociatedDevices = await _mylioAccessor.GetUserAssociatedDevices();

			List<string> serialNumbers = new();

			// On failure or a null list, an empty serial list goes to the network scan.
			if (accountAssociatedDevices.IsSuccess && accountAssociatedDevices.Value != null)
			{
				serialNumbers = accountAssociatedDevices.Value.Select(x => x.SerialNumber).ToList();
			}

			Task<Result<List<DeviceDto>>> senseDevicesOnNetworkFromMyLioTask = _mylioAccessor.GetSenseDevicesOnNetworkFromMyLio(accountAssociatedDevices.Value, currentNetworkName.Value.Name);

			Task<Result<List<DeviceDto>>> networkDevicesTask = _networkAccessor.GetSenseDevicesOnNetwork(serialNumbers);

			// WhenAll lets both lookups overlap. The awaits that follow only read finished
			// results, and a faulted task rethrows into the catch.
			await Task.WhenAll(senseDevicesOnNetworkFromMyLioTask, networkDevicesTask);

			Result<List<DeviceDto>> senseDevicesOnNetworkFromMyLio = await senseDevicesOnNetworkFromMyLioTask;

			Result<List<DeviceDto>> networkDevices = await networkDevicesTask;


			// Only IsSuccess is tested here. A successful result with a null list makes Select
			// throw, which the catch reports as a failure.
			if (accountAssociatedDevices.IsSuccess)
			{
				resultList.AddRange(accountAssociatedDevices.Value.Select(x =>
				{
					var mappedDeviceOverviewEntry = _mapper.Map<DeviceOverviewEntry>(x);
					mappedDeviceOverviewEntry.IsInMyLio = true;
					return mappedDeviceOverviewEntry;
				}).ToList());
			}

			if (senseDevicesOnNetworkFromMyLio.IsSuccess)
			{
				foreach (DeviceDto senseDeviceOnNetworkFromMyLio in senseDevicesOnNetworkFromMyLio.Value)
				{
					// Matching takes the first entry with this serial, so a serial repeated in
					// this list updates the entry its first occurrence added.
					DeviceOverviewEntry? entry = resultList.FirstOrDefault(y => y.SerialNumber == senseDeviceOnNetworkFromMyLio.SerialNumber);
					var deviceConfigurationEntry = new DeviceConfigurationEntry
					{
						Co2 = senseDeviceOnNetworkFromMyLio.Configuration.Co2,
						CO2ThresholdsEnd = senseDeviceOnNetworkFromMyLio.Configuration.CO2ThresholdsEnd,
						CO2ThresholdsStart = senseDeviceOnNetworkFromMyLio.Configuration.CO2ThresholdsStart,
						H2o = senseDeviceOnNetworkFromMyLio.Configuration.H2o,
						LedIntensity = senseDeviceOnNetworkFromMyLio.Configuration.LedIntensity,
						LedIntervalEvery = senseDeviceOnNetworkFromMyLio.Configuration.LedIntervalEvery,
						LedIntervalType = senseDeviceOnNetworkFromMyLio.Configuration.LedIntervalType,
						Lux = senseDeviceOnNetworkFromMyLio.Configuration.Lux,
						Name = senseDeviceOnNetworkFromMyLio.Configuration.Name,
						Noise = senseDeviceOnNetworkFromMyLio.Configuration.Noise,
						SensorType = senseDeviceOnNetworkFromMyLio.Configuration.SensorType,
						Temperature = senseDeviceOnNetworkFromMyLio.Configuration.Temperature,
						Voc = senseDeviceOnNetworkFromMyLio.Configuration.Voc
					};
					// Example: the account list holds A and B, this lookup returns B, and the
					// network scan returns B and C. B is updated here and again by the scan, A
					// gets no Network or Configuration from this merge, and C is added with
					// IsInMyLio false.
					if (entry == null)
					{
						DeviceOverviewEntry mappedDeviceOverviewEntry = _mapper.Map<DeviceOverviewEntry>(senseDeviceOnNetworkFromMyLio);
						mappedDeviceOverviewEntry.IsInMyLio = true;
						mappedDeviceOverviewEntry.Network = currentNetworkName.Value.Name;
						mappedDeviceOverviewEntry.Configuration = deviceConfigurationEntry;
						resultList.Add(mappedDeviceOverviewEntry);
					}
					else
					{
						entry.Network = currentNetworkName.Value.Name;
						// An existing entry keeps its mapped fields and IsInMyLio, but its
						// Network, ConfigurationStr, IP address and Configuration are replaced.
						entry.ConfigurationStr = senseDeviceOnNetworkFromMyLio.ConfigurationStr;
						entry.IpAddress = senseDeviceOnNetworkFromMyLio.IpAddress;
						entry.Configuration = deviceConfigurationEntry;
					}
				}
			}

			if (networkDevices.IsSuccess)
			{
				foreach (DeviceDto networkDevice in networkDevices.Value)
				{
					DeviceOverviewEntry? entry = resultList.FirstOrDefault(y => y.SerialNumber == networkDevice.SerialNumber);
					var deviceConfigurationEntry = new DeviceConfigurationEntry
					{
						Co2 = networkDevice.Configuration.Co2,
						CO2ThresholdsEnd = networkDevice.Configuration.CO2ThresholdsEnd,
						CO2ThresholdsStart = networkDevice.Configuration.CO2ThresholdsStart,
						H2o = networkDevice.Configuration.H2o,
						LedIntensity = networkDevice.Configuration.LedIntensity,
						LedIntervalEvery = networkDevice.Configuration.LedIntervalEvery,
						LedIntervalType = networkDevice.Configuration.LedIntervalType,
						Lux = networkDevice.Configuration.Lux,
						Name = networkDevice.Configuration.Name,
						Noise = networkDevice.Configuration.Noise,
						SensorType = networkDevice.Configuration.SensorType,
						Temperature = networkDevice.Configuration.Temperature,
						Voc = networkDevice.Configuration.Voc
					};
					if (entry == null)
					{
						DeviceOverviewEntry mappedDeviceOverviewEntry = _mapper.Map<DeviceOverviewEntry>(networkDevice);
						// A device found only by the scan is marked as not in the account.
						mappedDeviceOverviewEntry.IsInMyLio = false;
						mappedDeviceOverviewEntry.Network = currentNetworkName.Value.Name;
						mappedDeviceOverviewEntry.Configuration = deviceConfigurationEntry;
						resultList.Add(mappedDeviceOverviewEntry);
					}
					else
					{
						entry.Network = currentNetworkName.Value.Name;
						entry.ConfigurationStr = networkDevice.ConfigurationStr;
						entry.IpAddress = networkDevice.IpAddress;
						entry.Configuration = deviceConfigurationEntry;
					}
				}
			}

			// OrderByNatural, from the project's Linq extensions, orders the entries by
			// Description.
			return Result.Ok(resultList?.OrderByNatural(x => x.Description)?.ToList());
		}
		catch (Exception ex)
		{
			// The exception is logged, and its message becomes the failed Result's error.
			_logger.LogError(ex, ex.Message);
			return Result.Fail<List<DeviceOverviewEntry>>(ex.Message);
		}
	}
}
