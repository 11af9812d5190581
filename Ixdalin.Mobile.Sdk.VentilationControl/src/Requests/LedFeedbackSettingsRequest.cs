namespace Ixdalin.Mobile.Sdk.VentilationControl.Requests
{
    using Newtonsoft.Json;
    using Ixdalin.Mobile.Sdk.VentilationControl.Models;

    /// <summary>
    /// LED feedback settings to write; a brightness below 10 switches the group off.
    /// </summary>
    public class LedFeedbackSettingsRequest
    {
        [JsonProperty("display_time")]
        public DisplayTime DisplayTime { get; set; }

        [JsonProperty("led_ring")]
        public LedBrightness LedRing { get; set; }

        [JsonProperty("icons")]
        public LedBrightness LedIcons { get; set; }
    }
}
