/*
 * Lists the states of access-point mode. StringEnumConverter makes Json.NET write these as name
 * strings, not numbers, and Unknown = 0 is the value any unset field holds.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ApModeStatusEnum
    {
        Unknown = 0,
        [Description("disabled")]
        [JsonProperty("disabled")]
        Disabled,

        [Description("enabled")]
        [JsonProperty("enabled")]
        Enabled,

        [Description("failed")]
        [JsonProperty("failed")]
        Failed
    }
}
