/*
 * Lists the states of a Wi-Fi scan: uninitialized, scanning and done. Unknown is 0 and is what an
 * unset value holds. StringEnumConverter sends each member to JSON by name.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WifiScanStateEnum
    {
        Unknown = 0,

        [Description("Uninitialized")]
        [JsonProperty("uninitialized")]
        Uninitialized,

        [Description("Scanning")]
        [JsonProperty("scanning")]
        Scanning,

        [Description("Done")]
        [JsonProperty("done")]
        Done
    }
}
