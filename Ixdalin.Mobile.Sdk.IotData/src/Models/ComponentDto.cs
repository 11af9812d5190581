using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// A hardware unit as the cloud sends and receives it; type, subtype and protocol travel as
    /// strings and are turned into enums by the component mapper.
    /// </summary>
    public class ComponentDto
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("subType")]
        public string SubType { get; set; }

        [JsonProperty("connectionProtocolType")]
        public string ConnectionProtocolType { get; set; }

        /// <summary>
        /// Packs MAC and position as "mac-position" for the X devices.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }
    }
}
