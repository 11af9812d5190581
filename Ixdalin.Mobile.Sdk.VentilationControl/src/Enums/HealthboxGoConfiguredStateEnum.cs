/*
 * Marks whether a unit is configured. With no Unknown member, Unconfigured is 0, so an unset value
 * reads as Unconfigured.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HealthboxGoConfiguredStateEnum
    {
        [Description("unconfigured")]
        [JsonProperty("unconfigured")]
        Unconfigured,
        
        [Description("configured")]
        [JsonProperty("configured")]
        Configured
    }
}
