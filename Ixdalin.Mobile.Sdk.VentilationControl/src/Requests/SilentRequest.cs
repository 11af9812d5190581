/*
 * Newtonsoft.Json writes the same keys as the Silent model: "enable", "reduction" and one
 * lowercase key per weekday, each a list of SilentDayParameters.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// Silent mode to write: the reduction and per day the switch points.
    /// </summary>
    public class SilentRequest
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("reduction")]
        public double Reduction { get; set; }

        /// <summary>
        /// No member has NullValueHandling.Ignore, so unlike the optional request types, a null day
        /// list is not dropped by the attribute.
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
