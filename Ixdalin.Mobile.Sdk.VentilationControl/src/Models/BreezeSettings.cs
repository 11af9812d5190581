namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// Breeze mode: extra ventilation to cool down when the temperature passes TempThreshold.
    /// </summary>
    public class BreezeSettings
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("temp_threshold")]
        public double TempThreshold { get; set; }
    }
}
