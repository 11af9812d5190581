/*
 * Maps a device authorization result DTO to the core model, carrying over only the device id.
 */
using Ixdalin.Mobile.Sdk.Core.Models.DeviceSync;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    public static class DeviceAuthorizationResultMapper
    {
        public static DeviceAuthorizationResult ToModel(this DeviceAuthorizationResultDto source)
        {
            return new DeviceAuthorizationResult
            {
                DeviceId = source.DeviceId
            };
        }
    }
}
