/*
 * Abstract schedule root: schedule_type "weekly" leads JsonSubtypes to WeekSchedule, which then
 * resolves on week_type.
 */
using JsonSubTypes;
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    [JsonConverter(typeof(JsonSubtypes), "schedule_type")]
    [JsonSubtypes.KnownSubType(typeof(WeekSchedule), "weekly")]
    public abstract class Schedule
    {
        [JsonProperty("schedule_type")]
        public abstract string ScheduleType { get; }

        /// <summary>
        /// Starts as January through December; a null value is omitted when writing.
        /// </summary>
        [JsonProperty("active_months", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [System.ComponentModel.DefaultValue(typeof(MonthPeriod))]
        public MonthPeriod ActiveMonths { get; set; } = new MonthPeriod {Start = MonthName.Jan, Stop = MonthName.Dec };
    }
}
