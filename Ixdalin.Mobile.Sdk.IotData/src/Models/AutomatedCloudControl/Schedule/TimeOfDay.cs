/*
 * Abstract time of day: JsonSubtypes reads tod_type, building FixedTimeOfDay for "fixed" or
 * SunBasedTimeOfDay for "sun_based".
 */
using Newtonsoft.Json;
using JsonSubTypes;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    [JsonConverter(typeof(JsonSubtypes), "tod_type")]
    [JsonSubtypes.KnownSubType(typeof(FixedTimeOfDay), "fixed")]
    [JsonSubtypes.KnownSubType(typeof(SunBasedTimeOfDay), "sun_based")]
    public abstract class TimeOfDay
    {
        [JsonProperty("tod_type")] public abstract string TodType { get; }

    }
}
