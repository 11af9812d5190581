/*
 * A range of active months written as month names; on read, a missing start or stop is filled with
 * Jan or Dec.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class MonthPeriod
    {
        [DefaultValue(MonthName.Jan)]
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("start", DefaultValueHandling = DefaultValueHandling.Populate)]
        public MonthName Start { get; set; }
        [DefaultValue(MonthName.Dec)]
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("stop", DefaultValueHandling = DefaultValueHandling.Populate)]
        public MonthName Stop { get; set; }

        /// <summary>
        /// Compares the underlying enum values strictly, so a period whose start equals its stop is
        /// invalid.
        /// </summary>
        public bool IsValid()
        {
            return Start < Stop;
        }
    }
}
