/*
 * Request body naming the device to unlink by its serial and by the productFamily key, which fills
 * ProductFamilySubType.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class UserUnlinkFromDeviceDto
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("productFamily")]
        public string ProductFamilySubType { get; set; }

        public UserUnlinkFromDeviceDto() { }
    }
}
