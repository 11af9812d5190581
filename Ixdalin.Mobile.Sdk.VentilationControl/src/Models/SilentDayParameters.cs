namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// One switch point of a day in the silent schedule: Silent on or off from Time.
    /// </summary>
    public class SilentDayParameters
    {
        [JsonProperty("silent")]
        public bool Silent { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }
    }
}
