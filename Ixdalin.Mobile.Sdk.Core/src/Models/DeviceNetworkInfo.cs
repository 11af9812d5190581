/*
 * Network interface entry as JSON with the same fields as ConnectionInfo plus an id; a null IP
 * address is left out when serializing.
 */
using System;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class DeviceNetworkInfo
    {
        [JsonProperty("ipAddress", NullValueHandling = NullValueHandling.Ignore)]
        public string Ip { get; set; }

        [JsonProperty("macAddress")]
        public string Mac { get; set; }

        [JsonProperty("interfaceType")]
        public string Type { get; set; }

        [JsonProperty("ssid")]
        public string Ssid { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }
    }
}
