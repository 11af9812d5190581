using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    /// <summary>
    /// Claims several devices in a single call.
    /// </summary>
    public class UserClaimDeviceRequest
    {
        /// <summary>
        /// A list of devices the user wants to claim
        /// </summary>
        [JsonProperty("devices")]
        public List<DeviceClaimRequest> ClaimRequests { get; set; }
    }
}
