/*
 * Newtonsoft.Json maps the weekly program onto the unit's JSON, with one lowercase key per weekday
 * beside "enable". HealthboxGoDecisionSettingsRequest and WavesDecisionSettingsRequest send it as
 * their "program" block and drop it when null.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Weekly program: per day the switch points, used while Enable is on.
    /// </summary>
    public class Program
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// The day lists carry no NullValueHandling, so unlike the optional request members, a null
        /// list is not dropped by the attribute.
        /// </summary>
        [JsonProperty("monday")]
        public List<ProgramDayParameters> Monday { get; set; }

        [JsonProperty("tuesday")]
        public List<ProgramDayParameters> Tuesday { get; set; }

        [JsonProperty("wednesday")]
        public List<ProgramDayParameters> Wednesday { get; set; }

        [JsonProperty("thursday")]
        public List<ProgramDayParameters> Thursday { get; set; }

        [JsonProperty("friday")]
        public List<ProgramDayParameters> Friday { get; set; }

        [JsonProperty("saturday")]
        public List<ProgramDayParameters> Saturday { get; set; }

        [JsonProperty("sunday")]
        public List<ProgramDayParameters> Sunday { get; set; }
    }
}
