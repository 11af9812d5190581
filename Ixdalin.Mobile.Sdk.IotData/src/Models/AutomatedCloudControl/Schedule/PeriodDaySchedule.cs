/*
 * A day schedule active between a start and a stop TimeOfDay, each fixed or sun-based according to
 * its tod_type.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class PeriodDaySchedule: DaySchedule
    {
        public override string DayType => "period";
        
        [JsonProperty("start_time")] 
        public TimeOfDay Start { get; set; }

        [JsonProperty("stop_time")] 
        public TimeOfDay Stop { get; set; }

    }
}
