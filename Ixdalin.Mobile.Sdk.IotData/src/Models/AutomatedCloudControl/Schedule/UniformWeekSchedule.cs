/*
 * A week schedule that holds a single DaySchedule under day, with week_type "uniform_days".
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class UniformWeekSchedule : WeekSchedule
    {
        public override string WeekType => "uniform_days";

        [JsonProperty("day")] 
        public DaySchedule Day { get; set; }

    }
}
