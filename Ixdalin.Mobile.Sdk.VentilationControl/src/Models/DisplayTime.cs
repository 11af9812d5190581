namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// How long the LED feedback stays visible: off, always on (Time 0) or Time seconds.
    /// </summary>
    public class DisplayTime
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("time")]
        public int Time { get; set; }
    }
}
