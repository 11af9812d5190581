/*
 * Device measurement record sent as JSON; optional fields are left out when null, and the rest are
 * always written, as null when unset.
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceMeasurement
    {
        /// <summary>
        /// This enum has no converter attribute, so its JSON form follows the serializer settings
        /// in use.
        /// </summary>
        [JsonProperty("state")]
        public DeviceMeasurementStateEnum State { get; set; }

        [JsonProperty("information", NullValueHandling = NullValueHandling.Ignore)]
        public string Information { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("warrantyNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string WarrantyNumber { get; set; }

        [JsonProperty("firmwareVersion")]
        public string FirmwareVersion { get; set; }
        
        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }

        [JsonProperty("productFamily")]
        public string ProductFamily { get; set; }

        [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
        public Address Address { get; set; }

        /// <summary>
        /// Id is optional as well, so a record without one is sent with no id key.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        public DeviceMeasurement() 
        { 
        }
    }
}
