/*
 * Converts a device-sync DTO into the core CanDiscoverComponents model by copying its device id
 * and discoverable flag; a null source throws on member access.
 */
using Ixdalin.Mobile.Sdk.Core.Models.DeviceSync;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class CanDiscoverComponentsMapper
    {
        public static CanDiscoverComponents ToModel(this CanDiscoverComponentsDto source)
        {
            return new CanDiscoverComponents
            {
                DeviceId = source.DeviceId,
                Discoverable = source.Discoverable
            };
        }
    }
}
