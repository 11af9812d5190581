/*
 * Holds four integer bounds read from minimal_lower, maximal_lower, minimal_upper and
 * maximal_upper; a missing key leaves 0.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class TickRange
    {
        [JsonProperty("minimal_lower")]
        public int MinimalLower { get; set; }
        [JsonProperty("maximal_lower")]
        public int MaximalLower { get; set; }
        [JsonProperty("minimal_upper")]
        public int MinimalUpper { get; set; }
        [JsonProperty("maximal_upper")]
        public int MaximalUpper { get; set; }
    }
}
