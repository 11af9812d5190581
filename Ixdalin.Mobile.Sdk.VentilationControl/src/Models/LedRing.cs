namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// LED ring settings as the unit stores them.
    /// </summary>
    public class LedRing
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("brightness")]
        public int Brightness { get; set; }

        [JsonProperty("automatic")]
        public bool Automatic { get; set; }
    }
}
