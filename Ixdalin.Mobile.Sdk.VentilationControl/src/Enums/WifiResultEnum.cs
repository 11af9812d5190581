/*
 * Lists the results a Wi-Fi request can report. Json.NET carries them as name strings, with
 * Unknown = 0 as the unset default.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WifiResultEnum
    {
        Unknown = 0,

        [Description("OK")]
        [JsonProperty("ok")]
        Ok,

        /// <summary>
        /// The EnumMember value makes Json.NET read and write this member as already_started
        /// instead of AlreadyStarted.
        /// </summary>
        [Description("Already started")]
        [JsonProperty("already_started")]
        [EnumMember(Value = "already_started")]
        AlreadyStarted,

        [Description("enabled")]
        [JsonProperty("enabled")]
        Enabled
    }
}
