/*
 * JSON model pairing a Static part and a Dynamic part under "static" and "dynamic".
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    public class IAQ
    {
        [JsonProperty("static")]
        public Static Static { get; set; }

        [JsonProperty("dynamic")]
        public Dynamic Dynamic { get; set; }
    }
}
