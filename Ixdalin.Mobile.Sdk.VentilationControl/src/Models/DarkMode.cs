namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// One switch point of a day in the dark mode schedule: Dark on or off from Time.
    /// </summary>
    public class DarkMode
    {
        [JsonProperty("dark")]
        public bool Dark { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }
    }
}
