/*
 * Lists five device states: none, done, starting, uninitialized and calibrating.
 * StringEnumConverter makes Json.NET carry them as name strings. Unknown is 0, so a state that was
 * never set reads as Unknown rather than None.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeviceStateEnum
    {
        Unknown = 0,
        [Description("none")]
        [JsonProperty("none")]
        None,

        [Description("done")]
        [JsonProperty("done")]
        Done,

        [Description("starting")]
        [JsonProperty("starting")]
        Starting,

        [Description("uninitialized")]
        [JsonProperty("uninitialized")]
        Uninitialized,

        [Description("calibrating")]
        [JsonProperty("calibrating")]
        Calibrating
    }
}
