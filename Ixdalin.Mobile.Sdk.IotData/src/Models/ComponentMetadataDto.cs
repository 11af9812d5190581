/*
 * Holds one string key/value pair, bound to the JSON fields "key" and "value" through Newtonsoft
 * attributes.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ComponentMetadataDto
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
