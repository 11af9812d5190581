using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    /// <summary>
    /// Both keys go out in PascalCase, "SerialNumber" and "ProductFamily".
    /// </summary>
    public class UserUnlinkFromDeviceRequest
    {
        /// <summary>
        /// The serialnumber of the unlink request
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// The product family connected with the device
        /// </summary>
        [JsonProperty("ProductFamily")]
        public string ProductFamilySubType { get; set; }
    }
}
