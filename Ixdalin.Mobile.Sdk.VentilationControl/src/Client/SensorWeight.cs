namespace Ixdalin.Mobile.Sdk.VentilationControl.Client
{
    using Newtonsoft.Json;

    /// <summary>
    /// A preferred sensor with its weight as the unit stores it, the sensor given by its wire name.
    /// </summary>
    public class SensorWeight
    {
        [JsonProperty("sensor")]
        public string Sensor { get; set; }

        [JsonProperty("weight")]
        public double Weight { get; set; }
    }
}
