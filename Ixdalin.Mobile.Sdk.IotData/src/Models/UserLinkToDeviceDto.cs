/*
 * Internal body that links a user to a device, carrying the serial, warranty number, MAC address,
 * device API key and full component objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    internal class UserLinkToDeviceDto
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The productFamily key fills a property named ProductFamilySubType.
        /// </summary>
        [JsonProperty("productFamily")]
        public string ProductFamilySubType { get; set; }

        [JsonProperty("warrantyNumber")]
        public string WarrantyNumber { get; set; }

        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }

        [JsonProperty("deviceApiKey")]
        public string DeviceApiKey { get; set; }
        
        [JsonProperty("hardwareUnits")]
        public IEnumerable<ComponentDto> Components { get; set; }
    }
}
