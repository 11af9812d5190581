/*
 * Caches tick data for a fixed set of sensor types when a CacheSetupValues event arrives, and
 * returns it while the cache entry is fresh. The constructor subscribes on a background thread and
 * starts CacheSetupSensorInfoAsync without awaiting it, so each event triggers one fetch. Readers
 * use GetCachedSetupSensorInfo.
 */
using System.Collections.Concurrent;
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.MonkeyCache.FileStore;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public class SetupSensorInfoManager : ISetupSensorInfoManager
{
    private readonly ILogger _logger;
    private readonly IDataService _dataService;
    private readonly List<SensorType> SupportedSensorTypes = new()
    {
        SensorType.ComfortIndex,
        SensorType.Temperature,
        SensorType.H2o,
        SensorType.Voc,
        SensorType.Co2,
        SensorType.Lux,
        SensorType.Noise,
    };

    public SetupSensorInfoManager(IEventAggregator eventAggregator, IDataService dataService, ILogger logger)
    {
        _dataService = dataService;
        _logger = logger;

        eventAggregator.GetEvent<CacheSetupValues>()
            .Subscribe(() =>
            {
                _ = CacheSetupSensorInfoAsync();
            }, ThreadOption.BackgroundThread);
    }

    private async Task CacheSetupSensorInfoAsync()
    {
        try
        {
            // Without internet access nothing is fetched and the earlier cache entry stays as it
            // was.
            if (ConnectivityCheck.HasInternetAccess())
            {
                var sensorInfo = await _dataService.GetTicksAsync(SupportedSensorTypes);
                // Stored with the code-list expiration; once that lapses, GetCachedSetupSensorInfo
                // returns null until another event refreshes the entry.
                LazyBarrel.Current.Add(CacheConstants.SetupSensorInfo, sensorInfo, CacheConstants.Expirations.CodeList);
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged, since no caller awaits this task.
            _logger.LogError(ex);
        }
    }

    public IDictionary<SensorType, TicksResult> GetCachedSetupSensorInfo()
    {
        if (LazyBarrel.Current.IsExpired(CacheConstants.SetupSensorInfo) is false)
        {
            return LazyBarrel.Current.Get<ConcurrentDictionary<SensorType, TicksResult>>(CacheConstants.SetupSensorInfo);
        }
        else
        {
            return null;
        }
    }
}
