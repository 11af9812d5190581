/*
 * Returns setup sensor readings keyed by SensorType from a cache, without an async call.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

public interface ISetupSensorInfoManager
{
    IDictionary<SensorType, TicksResult> GetCachedSetupSensorInfo();
}
