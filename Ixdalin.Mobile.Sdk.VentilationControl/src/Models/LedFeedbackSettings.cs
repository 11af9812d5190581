namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// LED feedback settings as the unit stores them.
    /// </summary>
    public class LedFeedbackSettings
    {
        [JsonProperty("display_time")]
        public DisplayTime DisplayTime { get; set; }

        [JsonProperty("led_ring")]
        public LedRing LedRing { get; set; }

        [JsonProperty("icons")]
        public LedIcons LedIcons { get; set; }
    }
}
