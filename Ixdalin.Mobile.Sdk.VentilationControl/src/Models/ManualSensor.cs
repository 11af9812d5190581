namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// A manual decision limit as the unit stores it, the sensor given by its wire name.
    /// </summary>
    public class ManualSensor
    {
        [JsonProperty("sensor")]
        public string Sensor { get; set; }

        [JsonProperty("low")]
        public float Low { get; set; }

        [JsonProperty("high")]
        public float High { get; set; }
    }
}
