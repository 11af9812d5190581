/*
 * JSON model with static Co2Settings and dynamic parts. Null members are skipped when writing and
 * ignored when reading.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class Co2
    {
        [JsonProperty("static", NullValueHandling = NullValueHandling.Ignore)]
        public Co2Settings Static { get; set; }

        [JsonProperty("dynamic", NullValueHandling = NullValueHandling.Ignore)]
        public Dynamic Dynamic { get; set; }
    }
}
