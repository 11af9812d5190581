/*
 * A week schedule with a separate DaySchedule for each weekday, serialized only as the Days array.
 * The named weekday properties are JSON-ignored views onto fixed slots, from Monday at index 0 to
 * Sunday at index 6.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class DiscreteWeekSchedule : WeekSchedule
    {
        public override string WeekType => "discrete_days";

        [JsonIgnore]
        public DaySchedule Monday
        {
            get => Days[0];
            set => Days[0] = value;
        }

        [JsonIgnore]
        public DaySchedule Tuesday
        {
            get => Days[1];
            set => Days[1] = value;
        }

        [JsonIgnore]
        public DaySchedule Wednesday
        {
            get => Days[2];
            set => Days[2] = value;
        }

        [JsonIgnore]
        public DaySchedule Thursday
        {
            get => Days[3];
            set => Days[3] = value;
        }

        [JsonIgnore]
        public DaySchedule Friday
        {
            get => Days[4];
            set => Days[4] = value;
        }

        [JsonIgnore]
        public DaySchedule Saturday
        {
            get => Days[5];
            set => Days[5] = value;
        }
        [JsonIgnore]

        public DaySchedule Sunday
        {
            get => Days[6];
            set => Days[6] = value;
        }

        /// <summary>
        /// Starts as seven null slots. If it is replaced by a shorter array, later weekday
        /// accessors throw IndexOutOfRangeException; if it is set to null, every accessor throws.
        /// </summary>
        public DaySchedule[] Days { get; set; } = new DaySchedule[7];
    }
}
