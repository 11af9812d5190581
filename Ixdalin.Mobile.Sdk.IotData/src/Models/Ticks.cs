/*
 * One tick band with optional min and max floats, a label and an AP string.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class Ticks
    {
        /// <summary>
        /// Nullable, so a band can be open at either end when min or max is null or absent.
        /// </summary>
        [JsonProperty("min")]
        public float? Min { get; set; }
        [JsonProperty("max")]
        public float? Max { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("AP")]
        public string Ap { get; set; }
    }
}
