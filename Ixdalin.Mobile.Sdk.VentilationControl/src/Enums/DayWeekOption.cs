/*
 * Offers a choice of Day or Week. Json.NET carries it as a name string, and an unset value stays
 * Unknown, which is 0.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DayWeekOption
    {
        Unknown = 0,
        [Description("Day")]
        [JsonProperty("day")]
        Day,

        [Description("Week")]
        [JsonProperty("week")]
        Week,
    }
}
