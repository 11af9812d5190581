/*
 * Converts device link and unlink requests into their DTOs, copying the identifying fields and,
 * for linking, the component list.
 */
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using System.Linq;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class UserLinkToDeviceMapper
    {
        public static UserLinkToDeviceDto ToUserLinkToDeviceDto(this UserLinkToDeviceRequest source)
        {
            var userLinkToDeviceDto = new UserLinkToDeviceDto
            {
                SerialNumber = source.SerialNumber,
                ProductFamilySubType = source.ProductFamilySubType,
                WarrantyNumber = source.WarrantyNumber,
                MacAddress = source.MacAddress,
                DeviceApiKey = source.DeviceApiKey
            };

            // A null component list becomes an empty list, so the DTO never carries null.
            // Otherwise the Select is lazy, so ToComponentDto runs each time Components is
            // enumerated, not here.
            userLinkToDeviceDto.Components = source.Components != null ?
                source.Components.Select(c => c.ToComponentDto()) :
                new System.Collections.Generic.List<ComponentDto>();
            return userLinkToDeviceDto;
        }

        /// <summary>
        /// Unlinking carries only the serial number and product family subtype.
        /// </summary>
        public static UserUnlinkFromDeviceDto ToUserUnlinkFromDeviceDto(this UserUnlinkFromDeviceRequest source)
        {
            return new UserUnlinkFromDeviceDto
            {
                SerialNumber = source.SerialNumber,
                ProductFamilySubType = source.ProductFamilySubType
            };
        }
    }
}
