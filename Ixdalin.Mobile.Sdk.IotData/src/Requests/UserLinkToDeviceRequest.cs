using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    /// <summary>
    /// Properties without JsonProperty serialize under their C# names, for example "SerialNumber".
    /// </summary>
    public class UserLinkToDeviceRequest
    {
        /// <summary>
        /// The serialnumber of the link request
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// The ProductFamily Subtype of the device
        /// </summary>
        [JsonProperty("productFamily")]
        public string ProductFamilySubType { get; set; }

        /// <summary>
        /// The warrantyNumber of the device
        /// </summary>
        public string WarrantyNumber { get; set; }

        /// <summary>
        /// The mac address of the device
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// The device api key
        /// </summary>
        public string DeviceApiKey { get; set; }

        /// <summary>
        /// The list of components as reported by the devices
        /// </summary>
        public IEnumerable<Component> Components { get; set; }
    }
}
