/*
 * Abstract weekly schedule: it fixes schedule_type to "weekly", and JsonSubtypes uses week_type to
 * choose UniformWeekSchedule or DiscreteWeekSchedule.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    [JsonConverter(typeof(JsonSubTypes.JsonSubtypes), "week_type")]
    [JsonSubTypes.JsonSubtypes.KnownSubType(typeof(UniformWeekSchedule), "uniform_days")]
    [JsonSubTypes.JsonSubtypes.KnownSubType(typeof(DiscreteWeekSchedule), "discrete_days")]
    public abstract class WeekSchedule: Schedule
    {
        [JsonProperty("week_type")]
        public abstract string WeekType { get; }

        public override string ScheduleType => "weekly";
    }
}
