/*
 * Holds one metadata entry of a component as a string key and a string value.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.Components
{
    public class ComponentMetadataDto
    {
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
