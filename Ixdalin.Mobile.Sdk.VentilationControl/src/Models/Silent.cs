/*
 * Newtonsoft.Json maps silent mode onto the unit's keys. The HealthboxGo and Waves decision
 * settings requests embed it as "silent" and omit it when null, while SilentRequest carries the
 * same keys on its own.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Silent mode as the unit stores it: the reduction and per day the switch points.
    /// </summary>
    public class Silent
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("reduction")]
        public double Reduction { get; set; }

        /// <summary>
        /// No NullValueHandling is set on Enable, Reduction or the day lists, so the attribute does
        /// not drop any of them from the JSON.
        /// </summary>
        [JsonProperty("monday")]
        public List<SilentDayParameters> Monday { get; set; }

        [JsonProperty("tuesday")]
        public List<SilentDayParameters> Tuesday { get; set; }

        [JsonProperty("wednesday")]
        public List<SilentDayParameters> Wednesday { get; set; }

        [JsonProperty("thursday")]
        public List<SilentDayParameters> Thursday { get; set; }

        [JsonProperty("friday")]
        public List<SilentDayParameters> Friday { get; set; }

        [JsonProperty("saturday")]
        public List<SilentDayParameters> Saturday { get; set; }

        [JsonProperty("sunday")]
        public List<SilentDayParameters> Sunday { get; set; }
    }
}
