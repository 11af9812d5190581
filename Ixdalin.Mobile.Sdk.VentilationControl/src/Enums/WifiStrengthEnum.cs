/*
 * Rates Wi-Fi signal strength from None to Strong as rising numbers 1 to 4, with Unknown at 0 as
 * the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WifiStrengthEnum
    {
        Unknown = 0,

        [JsonProperty("none")]
        None,

        [JsonProperty("weak")]
        Weak,

        [JsonProperty("fair")]
        Fair,

        [JsonProperty("strong")]
        Strong
    }
}
