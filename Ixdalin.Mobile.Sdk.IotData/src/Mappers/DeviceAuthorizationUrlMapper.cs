/*
 * Copies the result code and URL of a device authorization DTO into the core
 * DeviceAuthorizationUrl model.
 */
using Ixdalin.Mobile.Sdk.Core.Models.DeviceSync;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class DeviceAuthorizationUrlMapper
    {
        public static DeviceAuthorizationUrl ToModel(this DeviceAuthorizationUrlDto deviceAuthorizationUrlDto)
        {
            return new DeviceAuthorizationUrl
            {
                AuthorizationResultCode = deviceAuthorizationUrlDto.AuthorizationResultCode,
                AuthorizationUrl = deviceAuthorizationUrlDto.AuthorizationUrl
            };
        }
    }
}
