/*
 * Network interface entry as JSON; a null IP address is left out when serializing. DeviceDetails
 * marks its list of these as obsolete and points to DeviceNetworkInfo.
 */
using System;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ConnectionInfo
    {
        [JsonProperty("ipAddress",NullValueHandling = NullValueHandling.Ignore)]
        public string Ip { get; set; }

        [JsonProperty("macAddress")]
        public string Mac{ get; set; }

        [JsonProperty("interfaceType")]
        public string Type { get; set; }

        [JsonProperty("ssid")]
        public string Ssid { get; set; }
    }
}
