/*
 * Abstract day schedule: JsonSubtypes reads day_type, building AllDaySchedule for "all" or
 * PeriodDaySchedule for "period".
 */
using Newtonsoft.Json;
using JsonSubTypes;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    [JsonConverter(typeof(JsonSubtypes), "day_type")]
    [JsonSubtypes.KnownSubType(typeof(AllDaySchedule), "all")]
    [JsonSubtypes.KnownSubType(typeof(PeriodDaySchedule), "period")]
    public abstract class DaySchedule
    {
        [JsonProperty("day_type")] public abstract string DayType { get; }
    }
}
