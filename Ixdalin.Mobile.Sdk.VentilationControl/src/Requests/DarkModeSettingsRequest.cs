/*
 * Newtonsoft.Json writes this as the unit's dark mode object: "enable", "brightness",
 * "leds_enabled" and one lowercase key per weekday.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// Dark mode settings as the unit stores them, with the switch points per day.
    /// </summary>
    public class DarkModeSettingsRequest
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// A float, so the brightness may carry a fraction; no range is checked here.
        /// </summary>
        [JsonProperty("brightness")]
        public float Brightness { get; set; }

        [JsonProperty("leds_enabled")]
        public bool LedsEnabled { get; set; }

        /// <summary>
        /// The day members are IEnumerable, so a deferred LINQ query passed in runs only when the
        /// request is serialized. None has NullValueHandling.Ignore, so a null day is not dropped
        /// by the attribute.
        /// </summary>
        [JsonProperty("monday")]
        public IEnumerable<DarkMode> Monday { get; set; }

        [JsonProperty("tuesday")]
        public IEnumerable<DarkMode> Tuesday { get; set; }

        [JsonProperty("wednesday")]
        public IEnumerable<DarkMode> Wednesday { get; set; }

        [JsonProperty("thursday")]
        public IEnumerable<DarkMode> Thursday { get; set; }

        [JsonProperty("friday")]
        public IEnumerable<DarkMode> Friday { get; set; }

        [JsonProperty("saturday")]
        public IEnumerable<DarkMode> Saturday { get; set; }

        [JsonProperty("sunday")]
        public IEnumerable<DarkMode> Sunday { get; set; }
    }
}
